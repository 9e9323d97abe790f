/*
 * Bergen strategy: when exactly two ends are open, it looks for a bone that matches both at once,
 * and otherwise it defers to the base heuristics.
 */
using System.Collections.Generic;

namespace Domino
{
    public class AlgorithmBergen : Algorithm
    {
        public AlgorithmBergen(Manager manager, bool startHighestCard, int[] startDouble)
            : base(manager, startHighestCard, startDouble)
        {
        }

        public override PlayerAction SelectAction()
        {
            List<Bone> available = manager.Field.GetAvailable();
            List<Bone> availablePlayer = manager.Players.Current.GetAvailable(available);

            // With equal free values only a double of that value fits both ends. Otherwise it
            // needs a bone whose two sides are the two free values in either order, so ends 3 and
            // 5 select 5-3. If several fit, the last one in the hand wins.
            if (available.Count == 2)
            {
                int freeValue0 = available[0].GetFreeValue();
                int freeValue1 = available[1].GetFreeValue();

                Bone selectBone = null;
                if (freeValue0 == freeValue1)
                {
                    foreach (Bone bone in availablePlayer)
                    {
                        if (bone.IsDouble && bone.SideA == available[0].GetFreeValue())
                            selectBone = bone;
                    }
                }
                else
                {
                    foreach (Bone bone in availablePlayer)
                    {
                        if ((bone.SideA == freeValue0 && bone.SideB == freeValue1) || (bone.SideA == freeValue1 && bone.SideB == freeValue0))
                            selectBone = bone;
                    }
                }

                if (selectBone != null)
                {
                    return PlayerAction.AddBoneMove(manager.Field.GetAvailablePlayerAction(), selectBone);
                }
            }

            return base.SelectAction();
        }
    }
}
