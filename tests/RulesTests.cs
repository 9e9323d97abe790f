using System;
using System.Collections.Generic;
using System.Linq;
using Domino;
using Logic.Domino;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The rules engine in src/Domino/ driven the way GameStart, MainBlock and SyncGame drive it.
    /// Heap sets the static Bone.CountValuesBone (7, or 10 for mexican) and every manager shares
    /// Utils.RandomValue, so these tests must not run alongside other tests that build managers.
    /// </summary>
    [CollectionDefinition("Rules engine", DisableParallelization = true)]
    public class RulesEngineCollection
    {
    }

    [Collection("Rules engine")]
    public class RulesTests
    {
        // The longest round seen in thousands of plays took under 90 turns (mexican).
        private const int MoveLimit = 500;

        [Theory]
        [InlineData("special", 2)]
        [InlineData("classic", 3)]
        [InlineData("goat", 2)]
        [InlineData("sea_goat", 4)]
        [InlineData("cross", 3)]
        [InlineData("donkey", 4)]
        [InlineData("chchv", 2)]
        [InlineData("muggins", 2)]
        [InlineData("bergen", 4)]
        [InlineData("block", 2)]
        [InlineData("draw", 3)]
        [InlineData("mexican", 3)]
        public void RoundOfEveryVariantPlaysToItsEnd(string name, int count)
        {
            Manager manager = CreateManager(name, count);
            int bones = CountBones(manager);

            StartRound(manager);
            PlayToEnd(manager, false);

            AssertRoundOver(manager, bones);
        }

        [Fact]
        public void SnapshotRestoresARoundThatPlaysOn()
        {
            Manager original = CreateManager("draw", 2);
            StartRound(original);
            for (int i = 0; i < 4 && (int)original.Result == 0; i++)
            {
                NextTurn(original, false);
            }

            // MainBlock saves after passing the turn and before the move is chosen.
            if (original.CheckNextPlayer())
            {
                original.NextPlayer();
            }
            string snapshot = original.Snapshot();

            Manager restored = CreateManager("draw", 2);
            int bones = CountBones(restored);
            restored.Recovery(snapshot);
            restored.SetMyName(TextManager.GetString("you"));

            Assert.Equal(snapshot, restored.Snapshot());
            PlayToEnd(restored, true);
            AssertRoundOver(restored, bones);
        }

        [Theory]
        [InlineData(null, 2, "No name")]
        [InlineData("", 2, "No name")]
        [InlineData("classic", 0, "Wrong number of players")]
        [InlineData("classic", 5, "Wrong number of players")]
        [InlineData("chess", 2, "Unknown game")]
        public void CreateManagerRejectsBadArguments(string name, int count, string reason)
        {
            DominoController controller = new DominoController(null, "default");
            LoadTexts();

            Exception error = Assert.Throws<Exception>(() => controller.CreateManager(name, count));

            Assert.Contains(reason, error.Message);
            Assert.Null(controller.Manager);
        }

        private static void LoadTexts()
        {
            // GameTextManager.Awake: the player names come from the loaded texts.
            if (!TextManager.IsLoaded)
            {
                TextManager.LoadLanguage("Domino_English");
            }
        }

        private static Manager CreateManager(string name, int count)
        {
            LoadTexts();
            DominoController controller = new DominoController(null, name);
            controller.CreateManager(name, count);
            return controller.Manager;
        }

        private static int CountBones(Manager manager)
        {
            return manager.Heap.Collection.Count + manager.Field.Collection.Count
                + manager.Players.GetEnumerable().Sum(p => p.Collection.Count);
        }

        // GameStart: deal, pick the first player and, as for a rival seat, the first move.
        private static void StartRound(Manager manager)
        {
            manager.RoundInit();
            List<Bone> bonesFirstMove = manager.GetFirstPlayer();
            manager.SetAction(manager.Algorithm.SelectAction(bonesFirstMove));
        }

        // MainBlock.OnEnter until Result is set; a restored game ("sync") keeps its turn once.
        private static void PlayToEnd(Manager manager, bool sync)
        {
            for (int moves = 0; (int)manager.Result == 0; moves++)
            {
                Assert.True(moves < MoveLimit, "The round did not end within " + MoveLimit + " turns");
                NextTurn(manager, sync);
                sync = false;
            }
        }

        // One MainBlock turn with every seat played like RivalRun: no closing, no extra moves.
        private static void NextTurn(Manager manager, bool sync)
        {
            if (manager.CheckNextPlayer() && !sync)
            {
                manager.NextPlayer();
            }

            // GetBonesFromMarket
            List<Bone> closing = manager.Field.GetAvailable();
            List<Bone> available;
            int count = 0;
            while ((available = manager.Players.Current.GetAvailable(closing)).Count == 0 && !manager.Heap.IsEmpty)
            {
                if (manager.QuoteForAddingBone > 0 && ++count > manager.QuoteForAddingBone)
                {
                    break;
                }
                manager.AddingBone();
            }

            if (available.Count == 0)
            {
                manager.SkipAction();
                return;
            }

            PlayerAction action = manager.Algorithm.SelectAction();
            // SelectSideFirstRun
            if (manager.Field.Collection.Count == 1)
            {
                action.PutAside = action.GetCommonValue() > action.BoneField.SideA ? 1 : 0;
            }
            manager.SetAction(action);
        }

        private static void AssertRoundOver(Manager manager, int bones)
        {
            PlayResult result = manager.Result;
            Assert.NotEqual(PlayResult.None, result & (PlayResult.Win | PlayResult.Fish | PlayResult.GameOver));

            // Every bone is still in exactly one place: field, a hand or the heap.
            List<int> ids = manager.Field.Collection.Concat(manager.Heap.Collection)
                .Concat(manager.Players.GetEnumerable().SelectMany(p => p.Collection))
                .Select(b => b.Id).ToList();
            Assert.Equal(bones, ids.Count);
            Assert.Equal(bones, ids.Distinct().Count());

            if ((result & PlayResult.Win) == PlayResult.Win)
            {
                // The winner made the last move, so the turn is still theirs.
                Assert.Empty(manager.Players.Current.Collection);
            }
            if ((result & PlayResult.Fish) == PlayResult.Fish)
            {
                Assert.True(manager.Heap.IsEmpty, "Fish with bones left to draw");
                List<Bone> ends = manager.Field.GetAvailable();
                Assert.DoesNotContain(manager.Players.GetEnumerable(), p => p.CheckAvailable(ends));
            }

            // PlayersController.Scoring records two bytes per player after the player count.
            // At least, not exactly: Manager.AddingBone can score a round that then goes on.
            Assert.True(manager.Players.History.Count >= 1 + 2 * manager.Players.Count, "The round was not scored");
        }
    }
}
