/*
 * Base computer-player strategy for dominoes, which the variant classes extend by overriding its
 * virtual methods. It keeps only a start-double priority list and a highest-card flag of its own.
 * Everything else it reads from the shared Manager on each call: the players' hands, the field and
 * its open ends. CheckRetake decides whether the deal must be redone, GetMostSuitableFirstMove
 * picks the opening bone, and the SelectAction overloads pick later moves. The parameterless
 * SelectAction tries a fixed order of heuristics, returns as soon as one yields a bone, and
 * otherwise ends with the highest playable bone.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Domino
{
    public class Algorithm
    {
        /// <summary>
        /// Double values in order of preference for the opening move; a lower index wins.
        /// </summary>
        private int[] startDouble;
        /// <summary>
        /// Used when no listed double is in hand: true opens with the highest bone, false with the
        /// lowest.
        /// </summary>
        protected bool startHighestCard;
        protected Manager manager;

        public Algorithm(Manager manager, bool startHighestCard, int[] startDouble)
        {
            this.manager = manager;
            this.startDouble = startDouble;
            this.startHighestCard = startHighestCard;
        }

        public int[] StartDouble
        {
            get { return startDouble; }
            set { startDouble = value; }
        }

        /// <summary>
        /// Returns true as soon as any hand holds five or more doubles, or when any count that
        /// BonesCollection.GetFrequencyValues returns for a hand exceeds 6.
        /// </summary>
        public virtual bool CheckRetake()
        {
            foreach (Player player in manager.Players.GetEnumerable())
            {
                int count = 0;
                foreach (var bone in player.Collection)
                    if (bone.IsDouble)
                        count++;

                if (count > 4)
                    return true;
            }

            foreach (Player player in manager.Players.GetEnumerable())
                foreach (int count in BonesCollection.GetFrequencyValues(player.Collection))
                    if (count > 6)
                        return true;

            return false;
        }

        public virtual Bone GetMostSuitableFirstMove(List<Bone> collection)
        {
            Bone maxBone = null;
            // Starting at the array length lets the first listed double found always qualify, and
            // each later one must sit earlier in the list. For example, with startDouble {6, 5, 4}
            // and a hand holding 4-4 and 5-5, 5-5 is kept because index 1 beats 2.
            int index = startDouble.Length;
            foreach (Bone bone in collection)
            {
                if (bone.IsDouble)
                {
                    int findIndex = Array.IndexOf(startDouble, bone.SideA);
                    if (findIndex > -1 && index > findIndex)
                    {
                        index = findIndex;
                        maxBone = bone;
                    }
                }
            }

            // Without a listed double the fallback ranks the whole collection through
            // BonesCollection.
            return maxBone ?? (startHighestCard ? BonesCollection.GetMaxBone(collection) : BonesCollection.GetMinBone(collection));
        }

        /// <summary>
        /// Returns null when there are no candidates, otherwise wraps one candidate picked at
        /// random.
        /// </summary>
        public virtual PlayerAction SelectAction(List<Bone> available)
        {
            if (available.Count == 0)
                return null;

            return new PlayerAction(Utils.SelectRandom(available));
        }

        public virtual PlayerAction SelectAction()
        {
            List<Bone> hand = manager.Players.Current.Collection;
            List<Bone> bonesField = manager.Field.Collection;
            List<Bone> available = manager.Field.GetAvailable();
            List<Bone> availablePlayer = manager.Players.Current.GetAvailable(available);
            List<PlayerAction> availableActions = manager.Field.GetAvailablePlayerAction();

            // A single playable bone leaves nothing to choose.
            if (availablePlayer.Count == 1)
                return PlayerAction.AddBoneMove(availableActions, availablePlayer[0]);
            // Shared by all three heuristic stages. A stage returns as soon as it fills the list,
            // so each later stage starts with it empty.
            List<Bone> tryCover = new List<Bone>();
            List<int> commonValues;
            int keptValue = 0;

            if (hand.Count > 5)
            {
                // Let's find out the doubles.
                var doubles = BonesCollection.GetBonesDouble(hand);

                if (doubles.Count > 1)
                {
                    // We are looking for doubles that can be closed.
                    int countParity = 0;
                    for (int i = 0; i < doubles.Count; i++)
                    {
                        for (int j = 0; j < hand.Count; j++)
                        {
                            if (!hand[j].IsDouble)
                                if ((doubles[i].SideA == hand[j].SideA || doubles[i].SideA == hand[j].SideB))
                                    countParity++;
                        }

                        if (countParity == 0)
                            doubles.RemoveAt(i);
                    }
                }
            }
            // First stage: when FindCommonValue yields values, the largest is kept. Hand bones
            // that fit an open end whose free value differs from it are collected, and the highest
            // is played. A hand bone is added once for each end it fits, hence the RemoveDuplicate
            // call.
            commonValues = BonesCollection.FindCommonValue(hand, 2, bonesField, 2);
            if (commonValues.Count > 0)
            {
                keptValue = commonValues.Max();
                foreach (Bone bone in available)
                {
                    if (bone.GetFreeValue() != keptValue)
                    {
                        foreach (Bone handBone in availablePlayer)
                        {
                            if (bone.Pairing(handBone))
                            {
                                tryCover.Add(handBone);
                            }
                        }
                    }
                }
                if (tryCover.Count > 0)
                    return PlayerAction.AddBoneMove(availableActions, BonesCollection.GetMaxBone(BonesCollection.RemoveDuplicate(tryCover)));
            }

            // Second stage repeats the first with the arguments 1 and 3. It only searches when
            // GetCountBoneFree reports at least one open end for the kept value.
            commonValues = BonesCollection.FindCommonValue(hand, 1, bonesField, 3);
            if (commonValues.Count > 0)
            {
                keptValue = commonValues.Max();
                if (BonesCollection.GetCountBoneFree(keptValue, available) > 0)
                {
                    foreach (Bone bone in available)
                    {
                        if (bone.GetFreeValue() != keptValue)
                        {
                            foreach (Bone handBone in availablePlayer)
                            {
                                if (bone.Pairing(handBone))
                                {
                                    tryCover.Add(handBone);
                                }
                            }
                        }
                    }
                    if (tryCover.Count > 0)
                        return PlayerAction.AddBoneMove(availableActions, BonesCollection.GetMaxBone(BonesCollection.RemoveDuplicate(tryCover)));

                }
            }

            // Third stage: -1 means no value qualified. Otherwise only hand bones that contain the
            // kept value and fit an end not showing it are candidates.
            keptValue = BonesCollection.GetValuesFrequentMost(3, hand);
            if (keptValue > -1)
            {
                foreach (Bone bone in availablePlayer)
                {
                    if (bone.SideA == keptValue || bone.SideB == keptValue)
                    {
                        foreach (Bone boneField in available)
                        {
                            if (boneField.GetFreeValue() != keptValue && boneField.Pairing(bone))
                            {
                                tryCover.Add(bone);
                            }
                        }
                    }
                }
                if (tryCover.Count > 0)
                    return PlayerAction.AddBoneMove(availableActions, BonesCollection.GetMaxBone(BonesCollection.RemoveDuplicate(tryCover)));
            }

            // No stage found a move, so the highest playable bone is played.
            return PlayerAction.AddBoneMove(availableActions, BonesCollection.GetMaxBone(availablePlayer));
        }

        private bool CheckTransitionBone(Bone bone, Bone doubleA, Bone doubleB)
        {
            return doubleA.Id != bone.Id && doubleB.Id != bone.Id && doubleA.Id != doubleB.Id && (doubleA.SideA == bone.SideA || doubleA.SideA == bone.SideB) && (doubleB.SideA == bone.SideA || doubleB.SideA == bone.SideB);
        }
    }
}
