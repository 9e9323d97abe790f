/*
 * Blocking variant that changes only the retake rule: a deal stands whenever anyone holds a double
 * other than 0-0, and otherwise the base tests decide.
 */
namespace Domino
{
    public class AlgorithmBlocking : Algorithm
    {
        public AlgorithmBlocking(Manager manager, bool startHighestCard, int[] startDouble)
            : base(manager, startHighestCard, startDouble)
        {
        }

        public override bool CheckRetake()
        {
            foreach (Player p in manager.Players.GetEnumerable())
            {
                foreach (Bone b in p.Collection)
                {
                    if (b.IsDouble && b.GetValue() > 0)
                        return false;
                }
            }

            return base.CheckRetake();
        }
    }
}
