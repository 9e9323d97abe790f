/*
 * Muggins strategy, scoring when the open ends add up to a multiple of five. Moves are chosen to
 * make that total as large as possible, with the highest playable bone as fallback. The opening
 * bone is likewise chosen for a value divisible by five, falling back to a random pick.
 */
using System.Collections.Generic;

namespace Domino
{
    public class AlgorithmMuggins : Algorithm
    {
        public AlgorithmMuggins(Manager manager, bool startHighestCard, int[] startDouble)
            : base(manager, startHighestCard, startDouble)
        {
            this.manager = (manager as ManagerMuggins);
        }

        public override PlayerAction SelectAction()
        {
            List<Bone> available = manager.Field.GetAvailable();
            List<Bone> availablePlayer = manager.Players.Current.GetAvailable(available);
            List<PlayerAction> availableActions = manager.Field.GetAvailablePlayerAction();

            if (availablePlayer.Count == 1)
                return PlayerAction.AddBoneMove(availableActions, availablePlayer[0]);
            PlayerAction selectAction = null;
            int maxBalanceValue = 0;
            // The first helper argument is read as the current total of the open ends.
            int[] values = manager.HelperArguments as int[];
            int endTotal = values[0];

            foreach (PlayerAction action in availableActions)
            {
                // A double end pairs on its one value, also an arm's untouched copy of the spinner,
                // whose GetFreeValue is the pip sum.
                int freeValue = action.BoneField.IsDouble ? action.BoneField.SideA : action.BoneField.GetFreeValue();

                foreach (Bone bone in availablePlayer)
                {
                    if (action.BoneField.Pairing(bone))
                    {
                        int balanceValue;
                        if (bone.IsDouble)
                            balanceValue = bone.GetValue();
                        else
                        {
                            if (bone.SideA == freeValue)
                                balanceValue = bone.SideB;
                            else
                                balanceValue = bone.SideA;
                        }

                        // The new total drops the end's old free value and adds what the placed
                        // bone leaves open: its other side, or its whole value for a double. For
                        // example, total 14, an end showing 2 and hand bone 2-3 give 14 - 2 + 3 =
                        // 15, which scores.
                        balanceValue = endTotal - action.BoneField.GetFreeValue() + balanceValue;
                        // Only totals above the best so far count, so a total of 0 never scores.
                        // The winning bone is written into that action.
                        if (balanceValue % 5 == 0 && balanceValue > maxBalanceValue)
                        {
                            maxBalanceValue = balanceValue;
                            action.BoneMove = bone;
                            selectAction = action;
                        }
                    }
                }
            }

            if (selectAction != null)
                return selectAction;

            return PlayerAction.AddBoneMove(availableActions, BonesCollection.GetMaxBone(availablePlayer));
        }

        public override PlayerAction SelectAction(List<Bone> available)
        {
            Bone boneMove = null;
            int maxValue = 0;

            // Starting from 0 excludes 0-0; 5-5 (value 10) beats 2-3 (value 5).
            foreach (Bone bone in available)
            {
                int v = bone.GetValue();
                if (v % 5 == 0 && maxValue < v)
                {
                    maxValue = v;
                    boneMove = bone;
                }
            }

            if (boneMove != null)
                return new PlayerAction(boneMove);

            return base.SelectAction(available);
        }
    }
}
