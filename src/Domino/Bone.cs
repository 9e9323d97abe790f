/*
 * Domino tile with two pip values, an identifier, and SideFree, which records which of its sides
 * are still open once it lies on the field. Open sides go from All to one side to None through
 * CloseFreeValue and Close, and Reset reopens both. Pairing and GetFreeValue read only the open
 * sides, so the same tile behaves differently in a hand and on the field. The static
 * CountValuesBone sets the size of the set for every tile.
 */
using System.Collections.Generic;
using System.Linq;

namespace Domino
{
    public class Bone
    {
        private static int _countValuesBone;

        private int id;
        private int sideA;
        private int sideB;
        private Side sideFree;

        public Bone()
            : this(-1, -1, -1)
        {
        }

        public Bone(int sideA, int sideB)
            : this(sideA, sideB, -1)
        {
        }

        public Bone(Bone prototype)
            : this(prototype.SideA, prototype.SideB, prototype.Id)
        {
        }

        public Bone(int sideA, int sideB, int id)
        {
            this.sideA = sideA;
            this.sideB = sideB;
            this.id = id;

            sideFree = Side.All;
        }

        public static int CountValuesBone
        {
            get { return _countValuesBone; }
            set
            {
                _countValuesBone = value;
                // Number of tiles in a full set with values 0 to n-1: a value count of 7 gives 7 *
                // 8 / 2 = 28.
                CountInCollection = (value * (value + 1)) / 2;
            }
        }

        public static int CountInCollection { get; private set; }

        public Side SideFree { get { return sideFree; } set { sideFree = value; } }

        public int Id { get { return id; } protected set { id = value; } }

        public int SideA { get { return sideA; } protected set { sideA = value; } }

        public int SideB { get { return sideB; } protected set { sideB = value; } }

        public int Sleeve { get; set; }

        public bool IsDouble { get { return sideA == sideB; } }

        public void Reset()
        {
            sideFree = Side.All;
        }

        public bool Equals(Bone other)
        {
            if (other == null)
                return false;
            return id == other.Id;
        }

        public bool Pairing(Bone other)
        {
            if (sideFree == Side.None || other.SideFree == Side.None)
                return false;

            int a = sideFree == Side.SideB ? -1 : sideA;
            int b = sideFree == Side.SideA ? -2 : sideB;

            int c = other.SideFree == Side.SideB ? -3 : other.SideA;
            int d = other.SideFree == Side.SideA ? -4 : other.SideB;

            return (a == c || a == d || b == c || b == d);
        }

        public bool Pairing(List<Bone> others)
        {
            foreach (Bone bone in others)
                if (Pairing(bone))
                    return true;

            return false;
        }

        public void Close()
        {
            sideFree = Side.None;
        }

        /// <summary>
        /// A value found on neither side leaves the tile fully open. For a double both tests hit,
        /// so side A stays open. A tile already open on one side becomes fully closed whatever the
        /// value.
        /// </summary>
        public void CloseFreeValue(int value)
        {
            if (sideFree == Side.All)
            {
                if (sideA == value)
                    sideFree = Side.SideB;
                if (sideB == value)
                    sideFree = Side.SideA;
            }
            else
                sideFree = Side.None;
        }

        public int GetValue()
        {
            return sideA + sideB;
        }

        public int GetCommonValue(Bone boneMove)
        {
            if (sideA == boneMove.SideA || sideA == boneMove.SideB)
                return sideA;

            if (sideB == boneMove.SideA || sideB == boneMove.SideB)
                return sideB;

            return -1;
        }

        /// <summary>
        /// A fully open tile reports its total, not a single side; -1 means closed.
        /// </summary>
        public int GetFreeValue()
        {
            if (sideFree == Side.All)
                return GetValue();

            if (sideFree == Side.SideA)
                return sideA;

            if (sideFree == Side.SideB)
                return sideB;

            return -1;
        }

        public override string ToString()
        {
            // A dash marks a closed side: 3-5 open only on side A prints "35-", and fully closed
            // prints "-35-".
            return string.Format("{0}{1}{2}", (sideFree == Side.SideA || sideFree == Side.All) ? string.Empty : "-",
                                 sideA.ToString() + sideB.ToString(), (sideFree == Side.SideB || sideFree == Side.All) ? string.Empty : "-");
        }

        /// <summary>
        /// SideA is 2 and SideB is 1, so All is 3 and None is 0.
        /// </summary>
        public enum Side : byte
        {
            All = SideA | SideB,
            SideA = 1 << 1,
            SideB = 1 << 0,
            None = 0
        }
    }
}
