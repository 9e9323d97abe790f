/*
 * Client-side state for a networked game, built over the Manager's heap and field. Server messages
 * arrive as '|'-separated strings, and Response parses them by code. State codes rebuild a
 * MultiplayerData snapshot, while end-of-game and end-of-round codes go to MultiplayerTournaments
 * after it receives the current snapshot. The remaining helpers choose the opening bone, resolve
 * bone ids against the heap, and convert server seat indexes into indexes counted from the local
 * player.
 */
using System;
using System.Collections.Generic;

namespace Domino
{
    public class ManagerMultiplayer
    {
        public List<Bone> EmptyCollection;
        public MultiplayerData Data;
        public MultiplayerData DataOld;
        public MultiplayerTournaments DataTournament;

        private Heap heap;
        private Manager manager;


        public ManagerMultiplayer(Manager manager)
        {
            this.manager = manager;
            CountResponse = 0;
            CountInitialization = 0;
            CountPlayer = manager.Players.Count;
            heap = manager.Heap;
            Field = manager.Field;
            EmptyCollection = new List<Bone>();
            // Placeholder bones, one for each bone of a hand, for hands whose contents are
            // hidden.
            for (int i = 0; i < manager.CountBones; i++)
                EmptyCollection.Add(new Bone());
            DataTournament = new MultiplayerTournaments(manager);

            // Data and DataOld start as the same instance, as after each Initialization.
            DataOld = Data = new MultiplayerData(heap, CountPlayer);
            SentActionRun = string.Empty;
            NumberGame = manager.GameCode;
        }

        public int Index { get; set; }

        public Field Field { get; set; }

        public Heap Heap { get { return heap; } }

        public int CountPlayer { get; set; }

        public int CountResponse { get; set; }

        public int CountInitialization { get; private set; }

        public string NumberGame { get; private set; }

        public string SentActionRun { get; set; }

        /// <summary>
        /// Resets the heap and field before the fresh snapshot is made, and counts rounds in
        /// CountInitialization.
        /// </summary>
        public void Initialization()
        {
            heap.RoundInit();
            Field.RoundInit();
            CountInitialization++;

            Data = new MultiplayerData(heap, CountPlayer);
            DataOld = Data;
        }

        public void Response(string response)
        {
            Response(response.Split('|'));
        }

        public void Response(string[] args)
        {
            CountResponse++;
            // The old snapshot is kept before parsing. After codes 30 to 34 DataOld holds the
            // previous state; for any other code both fields point to the same object. Unknown
            // codes only bump the count.
            DataOld = Data;
            switch (args[0])
            {
                case "30":
                case "31":
                case "32":
                case "33":
                case "34":
                    // Updated information about all players and bones.
                    Data = new MultiplayerData(Data.Heap, Data.CountPlayer);
                    Data.SetData(args);
                    break;
                case "50":
                    // End the game.
                    DataTournament.Data = Data;
                    DataTournament.SetGameOver(args);
                    break;
                case "54":
                    // End the round.
                    DataTournament.Data = Data;
                    DataTournament.SetRoundOver(args);
                    break;
            }
        }

        /// <summary>
        /// On an empty field the bone becomes its own field bone, as the first move. Otherwise the
        /// first open end it pairs with is used, and BoneField stays unset if none fits.
        /// </summary>
        public PlayerAction SetRun(Bone bone, int side)
        {
            PlayerAction action = new PlayerAction();
            action.BoneMove = bone;
            action.PutAside = side;

            if (Field.Collection.Count > 0)
            {
                foreach (Bone fieldBone in Field.GetAvailable())
                {
                    if (fieldBone.Pairing(action.BoneMove))
                    {
                        action.BoneField = fieldBone;
                        break;
                    }
                }
            }
            else
                action.BoneField = action.BoneMove;

            return action;
        }

        public Bone GetFirstBone()
        {
            List<Bone> collection = GetMainCollection();
            Bone boneRun = null;

            // Same priority search as Algorithm.GetMostSuitableFirstMove, but the fallback is
            // always the lowest total, and ties keep the earlier bone. With no listed double, 1-2
            // (3) beats 0-4 (4).
            int index = manager.Algorithm.StartDouble.Length;
            int foundIndex;
            foreach (Bone bone in collection)
            {
                if (bone.IsDouble)
                {
                    foundIndex = Array.IndexOf(manager.Algorithm.StartDouble, bone.SideA);
                    if (foundIndex > -1 && foundIndex < index)
                    {
                        index = foundIndex;
                        boneRun = bone;
                    }
                }
            }

            if (boneRun == null)
            {
                foreach (Bone bone in collection)
                {
                    if (boneRun == null || bone.GetValue() < boneRun.GetValue())
                        boneRun = bone;
                }
            }

            return boneRun;
        }

        /// <summary>
        /// Yields the hand as heap bones in heap order, not in the server's id order.
        /// </summary>
        public List<Bone> GetMainCollection()
        {
            var collection = new List<Bone>();
            foreach (Bone bone in Heap.Collection)
                for (int k = 0; k < Data.BonesId.Length; k++)
                    if (bone.Id == Data.BonesId[k])
                        collection.Add(bone);

            return collection;
        }

        /// <summary>
        /// Linear search; returns null when no heap bone has the id.
        /// </summary>
        public Bone GetBone(int indexBoneRun)
        {
            foreach (Bone bone in Heap.Collection)
                if (bone.Id == indexBoneRun)
                    return bone;

            return null;
        }

        public List<Bone> GetAvailablePlayer()
        {
            var available = new List<Bone>();
            var fieldAvailable = Field.GetAvailable();

            foreach (Bone b in Data.Bones)
                if (b.Pairing(fieldAvailable))
                    available.Add(b);

            return available;
        }

        public int GetRealId(int find)
        {
            return GetRealId(find, Data.IndexPlayer, CountPlayer);
        }

        public int GetRealId(int find, int your)
        {
            return GetRealId(find, your, CountPlayer);
        }

        /// <summary>
        /// Rotates a server seat index so the local player becomes 0. For example, with 4 players
        /// and your index 2, seat 1 gives -1 + 4 = 3 and seat 2 gives 0. The single correction
        /// assumes both indexes lie below count.
        /// </summary>
        public int GetRealId(int find, int your, int count)
        {
            find -= your;
            if (find < 0) find += count;

            return find;
        }

        /// <summary>
        /// Reorders a per-seat array with the same rotation: yourIndex 1 and 4 players turn [a, b,
        /// c, d] into [b, c, d, a]. The array length is expected to match countPlayer, or positions
        /// can collide or fall outside the result.
        /// </summary>
        public static T[] SortedInRealArray<T>(T[] array, int yourIndex, int countPlayer)
        {
            T[] result = new T[array.Length];
            for (int i = 0; i < array.Length; i++)
            {
                int realId = i - yourIndex;
                if (realId < 0) realId += countPlayer;

                result[realId] = array[i];
            }

            return result;
        }
    }
}
