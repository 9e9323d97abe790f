/*
 * Handles bones drawn from the market after an "add" response. For a rival only the count matters:
 * the rise in hand size becomes that many placeholder bones queued for "mp_rival_run". For the
 * local player, the new bones are the ids missing from the previous hand. They are queued with
 * unplayable bones first and playable ones last, then handed to "mp_player_run".
 */
using Domino;
using System.Collections.Generic;

namespace Logic.Domino
{
    public class Mp32 : DominoUnityLogicAdvanced, ILogic, IUnityLogic
    {
        public Mp32()
        {

        }

        public override void OnEnter(params object[] args)
        {
            if (MManager.Data.IsMyActive)
            {
                AddBonePlayer();
            }
            else
            {
                AddBoneRival();
            }
        }

        private void AddBoneRival()
        {
            // For example, if the rival held 5 bones and now holds 7, two blank Bones are queued.
            int count = MManager.Data.Players[MManager.Data.IndexActive] - MManager.DataOld.Players[MManager.Data.IndexActive];
            Queue<Bone> bones = new Queue<Bone>();

            for (int i = 0; i < count; i++)
            {
                bones.Enqueue(new Bone());
            }

            SetActiveLogic("mp_rival_run", MManager.GetRealId(MManager.Data.IndexActive), new Queue<Bone>(bones), new List<Bone>());
        }

        private void AddBonePlayer()
        {
            int[] old = MManager.DataOld.BonesId;
            int[] now = MManager.Data.BonesId;

            List<Bone> bones = new List<Bone>();

            // An id counts as new only when it is absent from the old hand.
            for (int i = 0; i < now.Length; i++)
            {
                if (System.Array.IndexOf(old, now[i]) == -1)
                {
                    bones.Add(MManager.Heap.GetBone(now[i]));
                }
            }

            List<Bone> available = MManager.Field.GetAvailable();

            List<Bone> playable = new List<Bone>();

            for (int i = 0; i < bones.Count; i++)
            {
                // The while loop keeps removing at the same index, so runs of playable bones are
                // all moved. For example, with [a, b, c] where only b pairs: at i=1 b is moved and
                // the list becomes [a, c]; c is then checked at i=1, and the final order is [a, c,
                // b].
                while (i < bones.Count && BonesCollection.CheckPairing(bones[i], available))
                {
                    playable.Add(bones[i]);
                    bones.RemoveAt(i);
                }
            }

            bones.AddRange(playable);

            SetActiveLogic("mp_player_run", MManager.GetRealId(MManager.Data.IndexActive), new Queue<Bone>(bones), MManager.GetAvailablePlayer());
        }
    }
}
