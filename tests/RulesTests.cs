using System;
using System.Collections.Generic;
using System.Linq;
using Domino;
using Logic.Domino;
using Xunit;

namespace Tests
{
    // The rules engine in src/Domino/ driven the way GameStart, MainBlock and SyncGame drive it.
    // Heap sets the static Bone.CountValuesBone (10 for mexican, else 7) and all managers share
    // Utils.RandomValue, so these tests must not run alongside other tests that build managers.
    [CollectionDefinition("Rules engine", DisableParallelization = true)]
    public class RulesEngineCollection
    {
    }

    [Collection("Rules engine")]
    public class RulesTests
    {
        // The longest round seen in thousands of plays took under 90 turns (mexican).
        private const int MoveLimit = 500;

        public RulesTests()
        {
            // GameTextManager.Awake: managers take their player names from the loaded texts.
            if (!TextManager.IsLoaded)
            {
                TextManager.LoadLanguage("Domino_English");
            }
        }

        [Theory]
        [InlineData("special", 2, typeof(Manager))]
        [InlineData("classic", 3, typeof(ManagerClassic))]
        [InlineData("goat", 2, typeof(ManagerGoat))]
        [InlineData("sea_goat", 4, typeof(ManagerGoatSea))]
        [InlineData("cross", 3, typeof(ManagerCross))]
        [InlineData("donkey", 4, typeof(ManagerDonkey))]
        [InlineData("chchv", 2, typeof(ManagerHHW))]
        [InlineData("muggins", 2, typeof(ManagerMuggins))]
        [InlineData("bergen", 4, typeof(ManagerBergen))]
        [InlineData("block", 2, typeof(ManagerBlocking))]
        [InlineData("draw", 3, typeof(ManagerDraw))]
        [InlineData("mexican", 3, typeof(ManagerMexican))]
        public void RoundOfEveryVariantPlaysToItsEnd(string name, int count, Type rules)
        {
            Manager manager = CreateManager(name, count);
            Assert.IsType(rules, manager);
            int bones = manager.Heap.Collection.Count; // a new manager holds the whole set

            // GameStart, with the first move chosen as for a rival seat.
            manager.RoundInit();
            manager.SetAction(manager.Algorithm.SelectAction(manager.GetFirstPlayer()));

            AssertRoundOver(PlayToEnd(manager, null), bones);
        }

        [Fact]
        public void RoundRestoredFromItsSnapshotBeforeEveryTurnPlaysToItsEnd()
        {
            Manager game = CreateManager("draw", 2);
            int bones = game.Heap.Collection.Count;

            // GameStart saves right after dealing; SyncGame then chooses the first move anew.
            game.RoundInit();
            game = Restore(game, "draw");
            game.SetAction(game.Algorithm.SelectAction(game.GetFirstPlayer()));

            AssertRoundOver(PlayToEnd(game, "draw"), bones);
        }

        [Fact]
        public void TwoNamedPlayersPlayOnWhenTheStocksLastBoneFits()
        {
            // As the game server's stand-in does: exactly as many names as players.
            Manager manager = new ManagerDraw(2, new[] { "Ann", "Bob" });
            Assert.Equal(new[] { "Ann", "Bob" }, manager.Players.GetNames());

            // The field [6|6]; neither hand fits it, the stock's last bone does.
            List<Bone> set = TakeAll(manager);
            manager.Players[0].Push(Find(set, 6, 6));
            manager.Players[0].Push(Find(set, 0, 0));
            manager.Players[1].Push(Find(set, 1, 1));
            manager.Heap.Push(Find(set, 5, 6));
            manager.Players.Index = 0;
            manager.SetAction(new PlayerAction(Find(set, 6, 6)));
            manager.NextPlayer();

            manager.AddingBone();

            Assert.Equal(PlayResult.None, manager.Result);
        }

        [Fact]
        public void MugginsSpinnerArmsLeaveWithTheirDoubleAndTheComputerScoresOnThem()
        {
            Manager manager = CreateManager("muggins", 2);
            List<Bone> set = TakeAll(manager);
            foreach (Bone bone in new[] { Find(set, 2, 5), Find(set, 2, 6), Find(set, 5, 5), Find(set, 3, 5), Find(set, 5, 6), Find(set, 0, 3) })
            {
                manager.Players[0].Push(bone);
            }
            manager.Players[1].Push(Find(set, 1, 1));
            manager.Heap.Push(Find(set, 4, 4));
            manager.Players.Index = 0;
            manager.SetAction(new PlayerAction(Find(set, 2, 5)));
            Move(manager, 0, 2, 6);

            // The first double opens arms 2 and 3 with copies of it; undone, it takes them along.
            Move(manager, 1, 5, 5);
            Assert.Equal(4, manager.Field.GetAvailable().Count);
            manager.CancelAction();
            Assert.Empty(manager.Field[2]);
            Assert.Empty(manager.Field[3]);

            // Ends 6 and 3: [5|6] on a spinner's arm makes 6 + 3 + 6 = 15, on the 6 only 5 + 3.
            Move(manager, 1, 5, 5);
            Move(manager, 1, 3, 5);
            manager.SetAction(manager.Algorithm.SelectAction());
            Assert.Equal(15, manager.AdditionalPoints);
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

            Exception error = Assert.Throws<Exception>(() => controller.CreateManager(name, count));

            Assert.Contains(reason, error.Message);
            Assert.Null(controller.Manager);
        }

        private static Manager CreateManager(string name, int count)
        {
            DominoController controller = new DominoController(null, name);
            controller.CreateManager(name, count);
            return controller.Manager;
        }

        // A case's own round: every bone taken back from the hands and the stock, to be dealt by hand.
        private static List<Bone> TakeAll(Manager manager)
        {
            manager.RoundInit();
            List<Bone> set = manager.Heap.Collection.Concat(manager.Players.GetEnumerable().SelectMany(p => p.Collection)).ToList();
            manager.Heap.Collection.Clear();
            foreach (Player player in manager.Players.GetEnumerable())
            {
                player.Collection.Clear();
            }
            return set;
        }

        private static Bone Find(List<Bone> bones, int a, int b)
        {
            return bones.Single(bone => bone.SideA == a && bone.SideB == b);
        }

        // The current player lays the bone from the hand onto the end of the tail.
        private static void Move(Manager manager, int tail, int a, int b)
        {
            manager.SetAction(new PlayerAction(tail, manager.Field[tail].Last(), Find(manager.Players.Current.Collection, a, b)));
        }

        // SyncGame: a fresh manager of the same variant takes the saved round.
        private static Manager Restore(Manager saved, string name)
        {
            string snapshot = saved.Snapshot();
            Manager restored = CreateManager(name, saved.Players.Count);
            restored.Recovery(snapshot);
            restored.SetMyName(TextManager.GetString("you"));
            Assert.Equal(snapshot, restored.Snapshot());
            // SyncGame lays out the field from these moves, one per bone on the field.
            Assert.Equal(restored.Field.Collection.Count, restored.RecoveryMoves.Count);
            return restored;
        }

        // MainBlock.OnEnter while Result is 0. With restoreAs, the game is saved where MainBlock
        // saves it and goes on from the save, as SyncGame and a "sync" MainBlock would.
        private static Manager PlayToEnd(Manager game, string restoreAs)
        {
            for (int moves = 0; (int)game.Result == 0; moves++)
            {
                Assert.True(moves < MoveLimit, "The round did not end within " + MoveLimit + " turns");
                if (game.CheckNextPlayer())
                {
                    game.NextPlayer();
                }
                if (restoreAs != null)
                {
                    game = Restore(game, restoreAs);
                }
                PlayTurn(game);
            }
            return game;
        }

        // MainBlock.SelectActiveLogic as RivalRun plays it: no closing, no extra moves.
        private static void PlayTurn(Manager manager)
        {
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

            // Every bone of the set is in exactly one place: the field, a hand or the heap.
            IEnumerable<Bone> all = manager.Field.Collection.Concat(manager.Heap.Collection)
                .Concat(manager.Players.GetEnumerable().SelectMany(p => p.Collection));
            Assert.Equal(Enumerable.Range(0, bones), all.Select(b => b.Id).OrderBy(id => id));

            if ((result & PlayResult.Win) == PlayResult.Win)
            {
                // The winner made the last move, so the turn is still theirs.
                Assert.Empty(manager.Players.Current.Collection);
            }
            if ((result & PlayResult.Fish) == PlayResult.Fish)
            {
                // Nobody went out and nobody can move or draw.
                Assert.True(manager.Heap.IsEmpty, "Fish with bones left to draw");
                List<Bone> ends = manager.Field.GetAvailable();
                Assert.DoesNotContain(manager.Players.GetEnumerable(), p => p.Collection.Count == 0 || p.CheckAvailable(ends));
            }

            // PlayersController.Scoring adds two bytes per player, once a round.
            Assert.Equal(1 + 2 * manager.Players.Count, manager.Players.History.Count);
        }
    }
}
