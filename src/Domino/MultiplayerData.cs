/*
 * Snapshot of one server state message. SetData reads fixed positions of the split message: the
 * command, the last bone played and its side, and the local hand as two-digit ids. It also reads
 * the seat list, the heap count, the local, active and running seat indexes, an autorun flag, the
 * coins, and last the response number. Position 1 is not read. Hand ids are resolved against the
 * shared heap, and coins are reordered to start from the local player.
 */
using System;
using System.Collections.Generic;

namespace Domino
{
    public class MultiplayerData
    {
        public int[] Coins;
        public int IndexPlayer;
        public int IndexActive;
        public int IndexRun;
        public int IndexBoneRun;
        public int Command;
        public int NumberResponse;
        public int CountHeap;
        public int CountPlayer;
        public int[] Players;
        public int[] BonesId;
        public List<Bone> Bones;
        public Heap Heap;
        public int Side;
        public bool isAutorun;

        public MultiplayerData(Heap heap, int countPlayer)
        {
            Heap = heap;
            CountPlayer = countPlayer;
            Players = new int[countPlayer];
            Bones = new List<Bone>();
        }

        private string[] responseArgs;
        private string raw;

        public string this[int index]
        {
            // Raw message fields; before SetData the array is null, so access throws.
            get { return responseArgs[index]; }
        }

        public int Length
        {
            get { return responseArgs.Length; }
        }

        public bool IsMyActive
        {
            get { return IndexPlayer == IndexActive; }
        }

        public bool IsMyRun
        {
            get { return IndexPlayer == IndexRun; }
        }

        public void SetData(string[] args)
        {
            Command = int.Parse(args[0]);
            CountHeap = int.Parse(args[5]);
            IndexPlayer = int.Parse(args[6]);
            IndexActive = int.Parse(args[7]);
            IndexRun = int.Parse(args[8]);
            isAutorun = args[9] == "a";
            SetCoins(args[10]);
            NumberResponse = int.Parse(args[args.Length - 1]);

            SetBoneRun(args[2]);
            BonesId = ConvertToArray(args[3]);
            CreateBonesPlayer(BonesId);

            SetPlayers(args[4]);
            responseArgs = args;
            raw = Utils.ToString(args, " | ");
        }

        public int GetRealId(int find)
        {
            find -= IndexPlayer;
            if (find < 0) find += CountPlayer;

            return find;
        }

        protected int[] ConvertToArray(string input)
        {
            // Splits the string into two-character numbers, so "030512" gives 3, 5 and 12. An odd
            // trailing character is dropped, and an empty string gives an empty array.
            int[] output = new int[input.Length / 2];
            for (int i = 0; i < output.Length; i++)
                output[i] = int.Parse(input.Substring(i * 2, 2));
            return output;
        }

        private void CreateBonesPlayer(int[] bonesId)
        {
            Bones.Clear();
            for (int i = 0; i < bonesId.Length; i++)
                Bones.Add(Heap.GetBone(bonesId[i]));
        }

        private void SetCoins(string response)
        {
            string[] array = response.Split(',');
            Coins = new int[array.Length];
            for (int i = 0; i < array.Length; i++)
                Coins[GetRealId(i)] = int.Parse(array[i]);
        }

        private void SetBoneRun(string str)
        {
            // Three characters: a two-digit bone id, then a one-digit side, so "051" is bone 5 on
            // side 1. Empty means no bone was played, and Side then keeps its previous value.
            if (str.Length > 0)
            {
                IndexBoneRun = int.Parse(str.Substring(0, 2));
                Side = int.Parse(str[2].ToString());
            }
            else
                IndexBoneRun = -1;
        }

        private void SetPlayers(string inputString)
        {
            for (int i = 0; i < Players.Length; i++)
                Players[i] = int.Parse(inputString.Substring(i * 2, 2));
        }

        public override string ToString()
        {
            return raw;
        }
    }
}
