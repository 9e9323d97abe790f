/*
 * Mexican variant whose retake rule asks whether the round's required double is still in the heap.
 */
namespace Domino
{
    public class AlgorithmMexican : Algorithm
    {
        public AlgorithmMexican(Manager manager, bool startHighestCard, int[] startDouble)
            : base(manager, startHighestCard, startDouble)
        {
        }

        public override bool CheckRetake()
        {
            // Counts down per round: with CountValuesBone 7, round 0 needs 6-6 and round 1 needs
            // 5-5.
            int requiredDouble = Bone.CountValuesBone - manager.RoundId - 1;
            foreach (Bone bone in manager.Heap.Collection)
            {
                if (bone.IsDouble && bone.SideA == requiredDouble)
                    return true;
            }
            return false;
        }
    }
}
