/*
 * Variant whose move choice is exactly the base strategy; the override only forwards to
 * Algorithm.SelectAction.
 */
namespace Domino
{
    public class AlgorithmHHW : Algorithm 
    {
        public AlgorithmHHW(Manager manager, bool startHighestCard, int[] startDouble)
            : base(manager, startHighestCard, startDouble)
        {
        }

        public override PlayerAction SelectAction()
        {
            return base.SelectAction();
        }
    }
}
