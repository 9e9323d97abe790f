/*
 * Holds the shared state of a domino game session and the named logic blocks that drive it. The
 * constructor registers every block under a string key. Init creates the save data and enters
 * "init", and from then on blocks switch among each other by key. Per-frame OnUpdate and Do calls
 * go only to the active block. CreateManager builds the rules engine for a game name, and blocks
 * reach it, the multiplayer manager and the save data through this controller.
 */
using Domino;
using System;
using UnityEngine;

namespace Logic.Domino
{
    public class DominoController : LogicControllerAdvancedBase
    {
        /// <summary>
        /// Backing field for ChooseBoard, which persists and announces each change; assign through
        /// the property, not here.
        /// </summary>
        private ItemModel chooseBoard;

        public DominoController(GameMainLogic initializer, string nameGame)
        {
            // RoomID starts empty, and MpInitializer clears it again each time a multiplayer game
            // starts.
            RoomID = string.Empty;
            Initializer = initializer;
            NameGame = nameGame;
            receipts = new ReceiptCollection();

            // Blocks are registered while constructing, so every name later passed to
            // SetActiveLogic must be a key added in AddLogicBlocks.
            AddLogicBlocks();
        }

        public GameMainLogic Initializer
        {
            get;
            protected set;
        }

        public ItemCollection ShopItems
        {
            get;
            set;
        }

        public ReceiptCollection receipts
        {
            get;
            set;
        }

        public int Bet
        {
            get;
            set;
        }

        public int PlayerCount
        {
            get;
            set;
        }

        /// <summary>
        /// Balance has no field of its own: it reads and writes the "game_balance" key of SaveData,
        /// with 0 as the default, so SaveData must already exist. Each set also raises
        /// "on_balance_changed" with the new value.
        /// </summary>
        public int Balance
        {
            get
            {
                return SaveData.Get("game_balance", 0);
            }
            set
            {
                SaveData.Set("game_balance", value);

                DoGlobalEvent(this, "on_balance_changed", value);
            }
        }

        public float InitResponseTime
        {
            get;
            set;
        }

        public string RoomID
        {
            get;
            set;
        }

        public string NameGame
        {
            get;
            set;
        }

        public bool IsShowMenu
        {
            get;
            set;
        }

        public RoomData Room
        {
            get;
            set;
        }

        public GameSaveData SaveData
        {
            get;
            set;
        }

        public Manager Manager
        {
            get;
            set;
        }

        public ManagerMultiplayer MManager
        {
            get;
            set;
        }

        public ItemModel ChooseBoard
        {
            get
            {
                return chooseBoard;
            }
            // Stores the item, saves its ItemId under "choose_game_board" and raises
            // "on_game_board_changed". This needs SaveData, and a null value fails on ItemId.
            set
            {
                chooseBoard = value;

                SaveData.Set("choose_game_board", value.ItemId);

                DoGlobalEvent("on_game_board_changed", value.ItemId);
            }
        }

        public override void OnUpdate(float deltaTime, params object[] args)
        {
            // With no active block, the update is dropped rather than forwarded.
            if (Active != null)
            {
                UnityActive.OnUpdate(deltaTime, args);
            }
        }

        public override void Do(params object[] args)
        {
            if (Active != null)
            {
                UnityActive.Do(args);
            }
        }

        /// <summary>
        /// Must run before Balance or ChooseBoard are used, because both go through the SaveData
        /// created here; it then enters the "init" block.
        /// </summary>
        public override void Init()
        {
            SaveData = new GameSaveData();

            SetActiveLogic("init");
        }

        /// <summary>
        /// Checks are made before any Manager is built. A null or empty name throws, and so does a
        /// count outside 1..4 (for example, 5 gives "Wrong number of players 5"). An unknown name
        /// throws inside InternalCreateManager, so on any failure Manager keeps its previous value.
        /// </summary>
        public void CreateManager(string nameGame, int countPlayer)
        {
            if (nameGame == null || nameGame.Length == 0)
            {
                throw new Exception("Error: No name is given or entered incorrectly");
            }

            if (countPlayer < 1 || countPlayer > 4)
            {
                throw new Exception("Error: Wrong number of players " + countPlayer);
            }

            Manager = InternalCreateManager(nameGame, countPlayer);
        }

        /// <summary>
        /// Maps a game key to its Manager type, with "special" using the base Manager. Every
        /// variant gets the same player names from GameTextManager.
        /// </summary>
        private Manager InternalCreateManager(string nameGame, int countPlayer)
        {
            switch (nameGame)
            {
                case "special":

                    return new Manager(countPlayer, GameTextManager.PlayerNames);
                case "classic":

                    return new ManagerClassic(countPlayer, GameTextManager.PlayerNames);
                case "goat":

                    return new ManagerGoat(countPlayer, GameTextManager.PlayerNames);
                case "sea_goat":

                    return new ManagerGoatSea(countPlayer, GameTextManager.PlayerNames);
                case "cross":

                    return new ManagerCross(countPlayer, GameTextManager.PlayerNames);
                case "donkey":

                    return new ManagerDonkey(countPlayer, GameTextManager.PlayerNames);
                case "chchv":

                    return new ManagerHHW(countPlayer, GameTextManager.PlayerNames);
                case "muggins":

                    return new ManagerMuggins(countPlayer, GameTextManager.PlayerNames);
                case "bergen":

                   return new ManagerBergen(countPlayer, GameTextManager.PlayerNames);
                case "block":

                    return new ManagerBlocking(countPlayer, GameTextManager.PlayerNames);
                case "draw":

                    return new ManagerDraw(countPlayer, GameTextManager.PlayerNames);
                case "mexican":

                    return new ManagerMexican(countPlayer, GameTextManager.PlayerNames);
                default: throw new Exception("Unknown game: " + nameGame);
            }
        }

        /// <summary>
        /// These keys are the strings other blocks pass to SetActiveLogic. For example, MpR
        /// switches to "mp_31" after a place response and MpPlayerRun returns to "mp_r", so
        /// renaming a key means updating each caller.
        /// </summary>
        protected void AddLogicBlocks()
        {
            Add("init", new Logic.Domino.Init());
            Add("login_game", new Logic.Domino.LoginGame());
            Add("lobby", new Logic.Domino.Lobby());
            Add("score", new Logic.Domino.Score());
            Add("account", new Logic.Domino.Account());
            Add("settings", new Logic.Domino.Settings());
            Add("daily", new Logic.Domino.DailyBonus());
            Add("friends", new Logic.Domino.Friends());
            Add("help", new Logic.Domino.Help());

            Add("single_sync", new SyncGame());
            Add("cancel_action", new CancelAction());

            Add("game_init", new GameInit());
            Add("game_start", new GameStart());
            Add("game_over", new GameOver());
            Add("main_block", new MainBlock());
            Add("show_result", new ShowResult());
            Add("player_run", new PlayerRun());
            Add("rival_run", new RivalRun());
            Add("exit_game", new ExitGame());

            Add("ads_show", new AdsBlockShow());

            Add("mp_lobby", new MpLobbyMain());
            Add("mp_lobby_filter", new MpLobbyFilter());
            Add("mp_lobby_room", new MpLobbyRoom());
            Add("mp_initializer", new MpInitializer());
            Add("mp_r", new MpR());
            Add("mp_30", new Mp30());
            Add("mp_31", new Mp31());
            Add("mp_32", new Mp32());
            Add("mp_33", new Mp33());
            Add("mp_select_run", new MpSelectRun());
            Add("mp_rival_run", new MpRivalRun());
            Add("mp_player_run", new MpPlayerRun());
            Add("mp_start_tournament", new MpTournamentStart());
            Add("mp_game_over", new MpGameOver());
            Add("mp_tournament_over", new MpRoundOver());
            Add("mp_disconnect", new MpDisconnect());

            Add("game_select", new GameSelect());

            Add("shop", new ShopInit());
            Add("shop_ready", new ShopReady());
            Add("shop_global_buy", new ShopGlobalBuy());
            Add("appshoplocalbuy", new ShopLocalBuy());
            Add("shop_receipt", new ShopSendReceipt());
            Add("shop_transaction_restore", new ShopTransactionsRestore());
            Add("appshoprestorelocalbuy", new ShopRestoreLocalBuy());
            Add("shop_message", new ShopMessage());
            Add("appfastbuy", new ShopFastBuy());
        }

        /// <summary>
        /// Delegate with the same variable argument list that the logic methods take.
        /// </summary>
        public delegate void DChanged(params object[] args);
    }
}
