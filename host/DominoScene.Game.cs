/*
 * Builds the game screen's object tree in code and wires each controller to the objects it drives.
 * BuildGame runs the builders in a fixed order: the market comes first because its BoneGenerator
 * is handed to both fields and to every player. The fields and the player then feed the gameplay
 * and finger controllers. Most builders create nodes through the SceneBuilder helpers, add a
 * controller and usually an assigner that carries its event names, then fill the controller's
 * fields with child sprites, texts, buttons, sounds and marker transforms. The helpers at the end
 * make those pieces; boneSize is the only static state shared by the builders.
 */
using System;
using Domino;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneBuilder;

namespace Host
{
    /// <summary>
    /// The game screen: the picker, the field, the market, the players, the in-game menu and the result tables.
    /// The world objects sit in the camera's view (x within ±8.9, y within ±5): the rivals along the top,
    /// the field in the middle, the player's hand at y = -4 and the menu's tabs down the right edge; what
    /// slides in (the market, the dialogs, the menu, the tables) waits far above or below the view.
    /// </summary>
    public static partial class DominoScene
    {
        /// <summary>A bone's art at scale 1, upright: half a unit wide, one high.</summary>
        static readonly Vector3 boneSize = new Vector3(0.5f, 1, 0);

        /// <summary>
        /// Builds the whole game screen. The order matters: BuildMarket returns the generator that
        /// BuildField, BuildTrain and BuildPlayers need, and the finger needs both fields and the
        /// player made before it.
        /// </summary>
        static void BuildGame()
        {
            // The picker goes on the UI canvas rather than under the Game node, so it stands apart
            // from the world objects built below.
            BuildPicker();

            Transform game = Node("Game", null).transform;
            BoneGenerator generator = BuildMarket(game);
            FieldComponent field = BuildField(game, generator);
            FieldTrainComponent train = BuildTrain(game, generator);

            // The GameplayAssigner and the GameplayComponent share one game object: Add returns
            // the component, so .gameObject leads back to the node for the second Add.
            GameplayComponent gameplay = Node("Gameplay", game).Add<GameplayAssigner>().gameObject.Add<GameplayComponent>();
            gameplay.fieldDefault = field;
            gameplay.fieldMexicanTrain = train;
            // The round-end sound hangs under the gameplay node as a child with its own
            // AudioSource.
            gameplay.soundEndRound = Sound(gameplay.transform, "soundEndRound");

            // Built after the fields and before the finger, because the finger controller takes
            // this player as its target.
            PlayerController player = BuildPlayers(game, generator);

            GameObject fingerObject = Node("Finger", game);
            // Only the event names are set here; the finger itself is configured on the same
            // object just below.
            fingerObject.Add<FingerAssigner>(a =>
            {
                a.nameEventShow = "on_fm_enable";
                a.nameEventHide = "on_fm_disable";
                a.nameEventDo = "on_fm";
            });
            FingerController finger = fingerObject.Add<FingerController>(f =>
            {
                f.fieldDefault = field;
                f.fieldMexican = train;
                f.player = player;
            });
            // The selector uses boneSize, the same half-by-one size as a bone, so it frames
            // exactly one bone.
            finger.selectSprite = WorldSprite(fingerObject.transform, "selector", 0, 0, boneSize);

            BuildReady(game);
            BuildGameOver(game);
            BuildMessages(game);
            BuildMenu(game);
            BuildHelpers(game);

            // The same assigner-then-controller pattern as the gameplay node, on one object.
            CurtainController curtain = Node("Curtain", game).Add<CurtainAssigner>().gameObject.Add<CurtainController>();
            // Three full-view curtains at different depths: background at z 1, field at -0.8,
            // foreground at -6. Each can cover a different layer of the scene.
            curtain.background = Curtain(curtain.transform, "background", 1);
            curtain.field = Curtain(curtain.transform, "field", -0.8f);
            curtain.foreground = Curtain(curtain.transform, "foreground", -6);

            TimerController timer = Node("Timer", game).Add<TimerController>();
            // Only the do event is given; the show and hide events are null.
            Assigner(timer.gameObject, null, null, "on_timer");
            // Four stacked timer texts at x 7.4. With y = 1.5 - 0.5 * i they sit at y 1.5, 1.0,
            // 0.5 and 0.0.
            timer.meshTimer = new TextMesh[4];
            for (int i = 0; i < timer.meshTimer.Length; i++)
            {
                timer.meshTimer[i] = WorldText(timer.transform, "time" + i, 7.4f, 1.5f - 0.5f * i);
            }
        }

        /// <summary>
        /// The picker: a tile for each game with its player count (dec, inc) and play, and the message
        /// that offers to continue an unfinished game.
        /// </summary>
        static void BuildPicker()
        {
            // timeCurtain 0.3 matches the menu's move time set in BuildMenu.
            SelectGameComponent select = UiNode("SelectGame", canvas).Add<SelectGameComponent>(s => s.timeCurtain = 0.3f);
            Assigner(select.gameObject, "on_select_show", "on_select_hide", "on_select");
            Fill(select, "canvas");
            Transform content = select.canvas.transform;
            select.content = Child<RectTransform>(content, "content");
            // One tile per key in nameGameKey, so adding a key adds a tile with no other change
            // here.
            select.selectItems = new SelectGameItem[SettigsGame.nameGameKey.Length];
            for (int i = 0; i < select.selectItems.Length; i++)
            {
                // Tiles go five to a row, 250 apart in x and 300 apart in y. For example, i = 0
                // gives (-500, 150), i = 4 gives (500, 150) and i = 5 wraps to (-500, -150). A
                // sixth row of tiles would fall further below.
                select.selectItems[i] = GameItem(select.content, SettigsGame.nameGameKey[i], -500 + 250 * (i % 5), 150 - 300 * (i / 5));
            }

            MessageSimpleUIComponent message = UiNode("message", content).Add<MessageSimpleUIComponent>(m => m.timeShowing = 0.2f);
            select.message = message;
            select.textMessage = Label(message.transform, "textMessage");
            // Both buttons route to one handler that takes the button's name, "yes" or "no".
            Button yes = Button(message.transform, "yes", () => select.OnButtonClick("yes"));
            Button no = Button(message.transform, "no", () => select.OnButtonClick("no"));
            yes.transform.localPosition = new Vector3(-100, -60, 0);
            no.transform.localPosition = new Vector3(100, -60, 0);
            select.textButtonYes = Label(yes.transform, "label");
            select.textButtonNo = Label(no.transform, "label");
            // The buttons array order, yes then no, matches the side each one is placed on: yes at
            // x -100, no at x +100.
            message.buttons = new[] { yes, no };

            // The curtain image is looked up under the canvas content, as a child of content.
            select.curtain = Child<Image>(content, "curtain");
        }

        /// <summary>A game's tile, named as its game so that each keeps its own player count.</summary>
        static SelectGameItem GameItem(Transform parent, string key, float x, float y)
        {
            // The key is both the node's name and gameName. Two games with the same key would make
            // tiles with clashing names.
            SelectGameItem item = UiNode(key, parent).Add<SelectGameItem>(i => i.gameName = key);
            item.transform.localPosition = new Vector3(x, y, 0);
            // The column runs from top to bottom: name at y 80, "players" caption at 40, the count
            // at 0 between dec (x -60) and inc (x +60), and play at -60.
            item.textNameGame = Label(item.transform, "name");
            item.textNameGame.transform.localPosition = new Vector3(0, 80, 0);
            item.meshNumberName = Label(item.transform, "players_label");
            item.meshNumberName.transform.localPosition = new Vector3(0, 40, 0);
            item.meshNumberPlayers = Label(item.transform, "players");
            // The tile's own Dec, Inc and Play methods are bound directly, so each tile changes
            // only its own count.
            Button(item.transform, "dec", item.Dec).transform.localPosition = new Vector3(-60, 0, 0);
            Button(item.transform, "inc", item.Inc).transform.localPosition = new Vector3(60, 0, 0);
            Button play = Button(item.transform, "play", item.Play);
            play.transform.localPosition = new Vector3(0, -60, 0);
            item.textPlayGame = Label(play.transform, "label");
            return item;
        }

        /// <summary>
        /// The market with its bone generator, whose prototype bone and point every other bone and point
        /// is copied from. It waits above the view and slides in when the player must draw.
        /// </summary>
        static BoneGenerator BuildMarket(Transform game)
        {
            // The market sits at z -0.5, half a unit off the field's plane.
            GameObject marketObject = Node("Market", game, 0, 0, -0.5f);
            marketObject.Add<UniversalAdvancedAssigner>(a =>
            {
                a.nameEventShow = "on_market_show";
                a.nameEventHide = "on_market_hide";
                a.nameEventDo = "on_market";
                // Besides show, hide and do, the market also listens to "on_reset".
                a.nameEventDoAdvanced = new[] { "on_reset" };
            });
            MarketComponent market = marketObject.Add<MarketComponent>();
            // positionHide at y 20 is far above the view's top edge at y 5, which is where the
            // market waits.
            market.positionHide = Child<Transform>(market.transform, "positionHide", 0, 20, -0.5f);
            // The drawn bones are laid out in the box from (-7, -2.3) to (7, 2.3), 14 units wide
            // and 4.6 high, inside the view.
            market.positionDL = Child<Transform>(market.transform, "positionDL", -7, -2.3f);
            market.positionUR = Child<Transform>(market.transform, "positionUR", 7, 2.3f);
            market.transformBoneType = Child<Transform>(market.transform, "boneType");
            market.transformBoneType.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            market.meshMarketCounter = WorldText(market.transform, "market", 0, 2.7f);

            GameObject generatorObject = Node("Generator", market.transform);
            BoneGenerator generator = generatorObject.Add<BoneGenerator>();
            // Ten point colours, red falling and green rising by a tenth each step, with blue
            // fixed at 0.5. For example, i = 0 gives (1, 0, 0.5) and i = 9 gives (0.1, 0.9, 0.5).
            generator.colorPoints = new Color[10];
            for (int i = 0; i < generator.colorPoints.Length; i++)
            {
                generator.colorPoints[i] = new Color(1 - i / 10f, i / 10f, 0.5f, 1);
            }
            market.generator = generator;

            // Both prototypes are placed at 12345 on every axis, far outside the ±8.9 by ±5 view,
            // so the templates are never seen.
            GameObject bone = Node("Bone 0", generatorObject.transform, 12345, 12345, 12345);
            bone.Add<tk2dSprite>();
            // The collider below copies the renderer's size with a depth of 0.2, so a tap lands on
            // exactly the bone's drawn area.
            bone.GetComponent<MeshRenderer>().size = boneSize;
            bone.Add<BoxCollider>(c => c.size = new Vector3(boneSize.x, boneSize.y, 0.2f));
            bone.Add<tk2dEmptyButton>();
            bone.Add<SmoothMovement>();
            // The prototype carries the sprite, collider, button and SmoothMovement, so every copy
            // made from it brings all four.
            generator.prototypeBone = bone.Add<BoneUnity>();

            GameObject point = Node("Point 0", generatorObject.transform, 12345, 12345, 12345);
            point.Add<tk2dSprite>();
            // The pip is 0.08 square, small beside a bone that is half a unit wide.
            point.GetComponent<MeshRenderer>().size = new Vector3(0.08f, 0.08f, 0);
            generator.prototypePoint = point.Add<BonePoint>();
            return generator;
        }

        /// <summary>
        /// The field of the ordinary games: a chain from the centre in each direction (left, right, then up
        /// and down for the games with four tails), kept between positionDL and positionUR.
        /// </summary>
        static FieldComponent BuildField(Transform game, BoneGenerator generator)
        {
            // FieldBase adds the component with the generator and gives it the bounds and sound;
            // the sleeves are the only part unique to this field.
            FieldComponent field = FieldBase<FieldComponent>(Node("Field", game).Add<FieldAssigner>().gameObject, generator);
            field.parent = Child<SmoothMovement>(field.transform, "parent");
            // The sleeves are stored in array order 0, 1, 2, 3 but take the rotations 0, 2, 3, 1,
            // giving nodes sleeve0, sleeve2, sleeve3 and sleeve1. Odd rotations mark a vertical
            // sleeve, so entries 0 and 1 are horizontal and entries 2 and 3 are vertical.
            int[] rotate = { 0, 2, 3, 1 };
            // With runs the set-up and returns the same sleeve, so configuration fits inside the
            // ConvertAll lambda.
            field.sleeve = Array.ConvertAll(rotate, r => Child<FieldSleeve>(field.transform, "sleeve" + r, 0, 0).With(s =>
            {
                s.rotateSleeve = r;
                s.verticalSleeve = r % 2 == 1;
            }));
            return field;
        }

        /// <summary>What both fields have: the bones' generator, the bounds that the chains keep within, the sound.</summary>
        static T FieldBase<T>(GameObject fieldObject, BoneGenerator generator) where T : FieldBaseComponent
        {
            T field = fieldObject.Add<T>(f => f.generator = generator);
            // The chains keep inside (-8, -2.5) to (8, 2.9). That box sits between the hand at y
            // -4 and the rivals at y 4.
            field.positionDL = Child<Transform>(field.transform, "positionDL", -8, -2.5f);
            field.positionUR = Child<Transform>(field.transform, "positionUR", 8, 2.9f);
            // The tile-down sound is held in an array with one entry.
            field.soundTileDown = new[] { Sound(field.transform, "soundTileDown") };
            return field;
        }

        /// <summary>
        /// The Mexican Train field: the shared train (lane 0, also the main lane that takes the opening
        /// double) and a lane for each player, each with its road and its player's name.
        /// </summary>
        static FieldTrainComponent BuildTrain(Transform game, BoneGenerator generator)
        {
            FieldTrainComponent train = FieldBase<FieldTrainComponent>(Node("FieldTrain", game).Add<FieldTrainAssigner>().gameObject, generator);
            // Five lanes: the shared train in lane 0 plus one lane for each of up to four players.
            train.sleeve = new FieldTrain[5];
            for (int i = 0; i < train.sleeve.Length; i++)
            {
                // Every lane starts at (-6, 0). None is spread out here, so the shared spot is all
                // the layout this code gives them.
                FieldTrain lane = Node("train" + i, train.transform, -6, 0).Add<FieldTrain>();
                lane.parent = Child<Transform>(lane.transform, "bones");
                // The player's name sits at (-1.8, 0.3), left of the lane's start and just above
                // it.
                lane.playerName = WorldText(lane.transform, "name", -1.8f, 0.3f);
                // The road list starts with one sprite, 1 by 0.6 at z 0.05, so it lies behind the
                // bones at z 0.
                lane.spritesRoad = new System.Collections.Generic.List<tk2dSprite> { WorldSprite(lane.transform, "road", 0, 0, new Vector3(1, 0.6f, 0), 0.05f) };
                lane.spriteBlocked = WorldSprite(lane.transform, "blocked", 0, 0, new Vector3(0.4f, 0.4f, 0));
                train.sleeve[i] = lane;
            }
            // The main lane is the same object as sleeve[0], not a copy. A change made through
            // either reference affects the other.
            train.sleeveMain = train.sleeve[0];

            TrafficLightComponent light = Node("trafficLight", train.transform, -7.5f, 3.3f).Add<TrafficLightComponent>();
            light.spriteA = WorldSprite(light.transform, "lightA", 0, 0, new Vector3(0.3f, 0.3f, 0));
            // The two lamps sit side by side, 0.4 apart. The pointer starts over lamp A.
            light.spriteB = WorldSprite(light.transform, "lightB", 0.4f, 0, new Vector3(0.3f, 0.3f, 0));
            light.pointer = WorldSprite(light.transform, "pointer", 0, 0, new Vector3(0.3f, 0.3f, 0));
            light.soundBell = Sound(light.transform, "soundBell");
            train.trafficLight = light;
            return train;
        }

        /// <summary>
        /// The player at the bottom and three rivals that ScreenPlayerController places along the top for
        /// the number of players; each has its own PlayerControllerAssigner and avatar. The players are made
        /// before ScreenPlayerController so that they join the logic before it hides the unused ones.
        /// </summary>
        static PlayerController BuildPlayers(Transform game, BoneGenerator generator)
        {
            GameObject playersObject = Node("Players", game);
            // Index 0 is the player and indices 1 to 3 are the rivals, matching the ids set below.
            AvatarPlayer[] avatars = new AvatarPlayer[4];

            GameObject playerObject = Node("Player", playersObject.transform, 0, -4);
            playerObject.Add<PlayerControllerAssigner>();
            PlayerController player = playerObject.Add<PlayerController>(p =>
            {
                // Id 0 is the main player, the same slot it takes in the avatars array.
                p.id = 0;
                p.generator = generator;
            });
            PlayerTexts(player, -7.8f, 0.7f);
            player.selectSprite = WorldSprite(player.transform, "select", -7.8f, 0, new Vector3(1.2f, 0.2f, 0));
            // The hand spans from x -6 to x 6. Positions A and B mark its two ends, and a bone
            // shown open rises 0.9 above it.
            player.positionA = Child<Transform>(player.transform, "positionA", -6, 0);
            player.positionB = Child<Transform>(player.transform, "positionB", 6, 0);
            player.parentBone = Child<Transform>(player.transform, "hand");
            player.positionBoneOpen = Child<Transform>(player.transform, "positionBoneOpen", 0, 0.9f);
            player.soundAddingBone = Sound(player.transform, "soundAddingBone");
            avatars[0] = Avatar(player.transform, -8, -0.6f, false);

            RivalController[] rivals = new RivalController[3];
            for (int i = 0; i < rivals.Length; i++)
            {
                // All three rivals start at (0, 4); ScreenPlayerController moves them, using
                // positionLeft and positionRight at x ±5.5.
                GameObject rivalObject = Node("Rival" + (i + 1), playersObject.transform, 0, 4);
                rivalObject.Add<MeshRenderer>().size = new Vector3(3, 1.4f, 0);
                rivalObject.Add<PlayerControllerAssigner>();
                RivalController rival = rivalObject.Add<RivalController>(r => r.generator = generator);
                // Rival ids 1 to 3 follow the player's 0, so each id doubles as its avatar's
                // index.
                rival.id = i + 1;
                PlayerTexts(rival, 0.5f, 0.35f);
                rival.selectSprite = WorldSprite(rival.transform, "select", 0, -0.7f, new Vector3(3, 0.1f, 0));
                // At scale 0.6 a rival's bones shrink from 0.5 by 1 to 0.3 by 0.6.
                rival.positionBoneClose = Child<Transform>(rival.transform, "positionBoneClose", -1, 0);
                rival.positionBoneClose.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                rival.positionBoneOpen = Child<Transform>(rival.transform, "positionBoneOpen", 0, -1.1f);
                rival.positionBoneOpen.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                rival.boneCounter = WorldText(rival.transform, "count", -0.4f, 0);
                // The counter's backing sprite sits at z +0.01 and the text at -0.01, so the two
                // never share a depth.
                rival.backCounterSprite = WorldSprite(rival.transform, "countBack", -0.4f, 0, new Vector3(0.4f, 0.4f, 0), 0.01f);
                rival.soundAddingBone = Sound(rival.transform, "soundAddingBone");
                // Rival avatars are built with the rival flag true; the player's avatar is built
                // with it false.
                avatars[i + 1] = Avatar(rival.transform, -1.9f, 0, true);
                rivals[i] = rival;
            }

            // Added only after every player exists, so it starts with the full set it is meant to
            // trim.
            ScreenPlayerController screen = playersObject.Add<ScreenPlayerController>(s =>
            {
                s.mainPlayer = player;
                s.rivals = rivals;
            });
            // Only a show event is given for the players node.
            Assigner(playersObject, "on_players_show");
            screen.positionLeft = Child<Transform>(playersObject.transform, "positionLeft", -5.5f, 4);
            screen.positionRight = Child<Transform>(playersObject.transform, "positionRight", 5.5f, 4);

            // The avatar controller lives on its own node under Game, yet it holds the avatars
            // made under each player.
            AvatarController avatarController = Node("Avatars", game).Add<AvatarController>(a => a.avatars = avatars);
            Assigner(avatarController.gameObject, "on_avatar_show", null, "on_avatar");
            return player;
        }

        /// <summary>A player's name, scores and turn message.</summary>
        static void PlayerTexts(PlayerBaseComponent player, float x, float y)
        {
            // The name, game score and round score stack downward, 0.45 apart, from the given
            // point, with the turn message 0.5 above it.
            player.namePlayer = WorldText(player.transform, "namePlayer", x, y);
            player.scoreGame = WorldText(player.transform, "scoreGame", x, y - 0.45f);
            player.scoreRound = WorldText(player.transform, "scoreRound", x, y - 0.9f);
            // The message sits at z -0.5, in front of the texts beside it.
            MessagePlayerComponent message = Node("message", player.transform, x, y + 0.5f, -0.5f).Add<MessagePlayerComponent>(m =>
            {
                m.colorFromMesh = Color.white;
                m.colorFromSprite = Color.white;
            });
            message.mesh = WorldText(message.transform, "mesh", 0, 0);
            message.sprite = WorldSprite(message.transform, "sprite", 0, 0, new Vector3(1.2f, 0.5f, 0), 0.01f);
            message.soundPass = Sound(message.transform, "soundPass");
            player.messageComponent = message;
        }

        /// <summary>
        /// Makes one avatar at the given point: a 0.6 image, a rotating ring, a ready mark and a
        /// timer sprite with its text. The flag tells a rival's avatar from the player's.
        /// </summary>
        static AvatarPlayer Avatar(Transform parent, float x, float y, bool rival)
        {
            AvatarPlayer avatar = Node("avatar", parent, x, y).Add<AvatarPlayer>(a => a.avatarRival = rival);
            avatar.image = Child<SpriteRenderer>(avatar.transform, "image");
            avatar.image.size = new Vector3(0.6f, 0.6f, 0);
            avatar.round = Child<AnimationStepRotation>(avatar.transform, "round").With(r =>
            {
                r.alphaZ = -30;
                r.deltaTime = 0.1f;
            });
            avatar.spriteReady = WorldSprite(avatar.transform, "ready", 0, 0, new Vector3(0.3f, 0.3f, 0));
            avatar.spriteTimer = WorldSprite(avatar.transform, "timer", 0, 0, new Vector3(0.6f, 0.6f, 0));
            avatar.textTimer = WorldText(avatar.transform, "timerText", 0, 0);
            return avatar;
        }

        /// <summary>The button that continues with the next round, sliding up from below.</summary>
        static void BuildReady(Transform game)
        {
            // Depths of the sliding layers: ready -1, coins -1.5, game-over and dialog -2, menu
            // -3. The foreground curtain at -6 lies beyond them all.
            GameObject readyObject = Node("Ready", game, 0, 0, -1);
            Assigner(readyObject, "on_ready_show", "on_ready_hide", "on_ready");
            ReadyController ready = readyObject.Add<ReadyController>();
            // The button starts at y -1.6, the same spot as positionShow, so it is first placed
            // where it shows.
            ready.buttonContinue = SimpleButton(readyObject.transform, "continue", 0, -1.6f, new Vector3(2.4f, 0.8f, 0), "buttonContinue");
            // The label is the TextMesh that SimpleButton created from the "buttonContinue" key.
            ready.buttonText = ready.buttonContinue.GetComponentInChildren<TextMesh>();
            // SmoothMovement goes on the button itself, so the button moves between positionShow
            // and positionHide.
            ready.buttonMovement = ready.buttonContinue.gameObject.Add<SmoothMovement>();
            ready.positionShow = Child<Transform>(readyObject.transform, "positionShow", 0, -1.6f);
            ready.positionHide = Child<Transform>(readyObject.transform, "positionHide", 0, -20);
        }

        /// <summary>
        /// The game-over table: a row for each player with the result, the name, the game's score and the
        /// last round's score; online, the coins won or lost take the score's place (score), with the
        /// game's score under them (gameScore). The buttons are named as GameOver and MpGameOver expect
        /// them: ok, and other for the rematch.
        /// </summary>
        static void BuildGameOver(Transform game)
        {
            GameObject overObject = Node("GameOver", game, 0, 0, -2);
            Assigner(overObject, "on_message_go_show", "on_message_go_hide");
            GameOverComponent over = overObject.Add<GameOverComponent>();
            // positionHide at y 25 is far above the view.
            over.positionHide = Child<Transform>(over.transform, "positionHide", 0, 25, -2);
            over.buttonOk = SimpleButton(over.transform, "ok", -1.5f, -3.4f, new Vector3(2, 0.8f, 0), "OK");
            over.buttonOther = SimpleButton(over.transform, "other", 1.5f, -3.4f, new Vector3(2, 0.8f, 0), "buttonNewGame");

            GameOverTable table = over.table = Node("table", over.transform).Add<GameOverTable>();
            table.positionTop = Child<Transform>(table.transform, "positionTop", 0, 3);
            table.positionDown = Child<Transform>(table.transform, "positionDown", 0, -2.6f);
            // There are four rows, one per possible player. Every per-row array below has the same
            // length, so index i means the same row in each.
            int count = 4;
            table.nodes = new Transform[count];
            table.gameResult = new tk2dSprite[count];
            table.avatars = new SpriteRenderer[count];
            table.names = new TextMesh[count];
            table.pointsPerGame = new TextMesh[count];
            table.placeInTable = new TextMesh[count];
            table.scores = new TextMesh[count];
            table.placeOffset = new TextMesh[count];
            table.arrow = new Transform[count];
            table.objectForMultiplayer = new GameObject[count];
            for (int i = 0; i < count; i++)
            {
                // Rows are all made at the table's origin; nothing here spaces them apart.
                Transform row = table.nodes[i] = Node("row" + i, table.transform).transform;
                table.gameResult[i] = WorldSprite(row, "result", -5.5f, 0, new Vector3(0.8f, 0.8f, 0));
                table.avatars[i] = Child<SpriteRenderer>(row, "avatar", -4.5f, 0);
                table.names[i] = WorldText(row, "name", -2.5f, 0);
                table.pointsPerGame[i] = WorldText(row, "score", 1.5f, 0);
                table.placeInTable[i] = WorldText(row, "lastRound", 3.5f, 0);
                // The online-only pieces of a row (game score, place offset, arrow) share one
                // child node, and that node is what objectForMultiplayer holds.
                GameObject online = table.objectForMultiplayer[i] = Node("online", row);
                // gameScore sits 0.4 under the "score" text, at the same x of 1.5.
                table.scores[i] = WorldText(online.transform, "gameScore", 1.5f, -0.4f);
                table.placeOffset[i] = WorldText(online.transform, "placeOffset", 5, 0);
                table.arrow[i] = WorldSprite(online.transform, "arrow", 4.5f, 0, new Vector3(0.4f, 0.4f, 0)).transform;
            }
            // Five horizontal lines for four rows, one more than the row count. They are 12 wide,
            // as wide as the table's contents.
            table.borders = new Transform[count + 1];
            for (int i = 0; i < table.borders.Length; i++)
            {
                table.borders[i] = WorldSprite(table.transform, "border" + i, 0, 0, new Vector3(12, 0.05f, 0)).transform;
            }
            // A single score icon sits above the score column at x 1.5.
            table.iconsScore = new[] { WorldSprite(table.transform, "icon", 1.5f, 3.4f, new Vector3(0.4f, 0.4f, 0)) };
        }

        /// <summary>
        /// The close-a-double dialog (ok, cancel), the pass message of the games with several moves, and
        /// the points and round messages that fade out over the field.
        /// </summary>
        static void BuildMessages(Transform game)
        {
            GameObject closeObject = Node("CloseMessage", game, 0, 0, -2);
            closeObject.Add<MessageCloseBoneAssigner>();
            MessageDialog dialog = closeObject.Add<MessageDialog>();
            // The dialog hides at y -25, below the view, unlike the game-over table, which hides
            // above it.
            dialog.positionHide = Child<Transform>(dialog.transform, "positionHide", 0, -25, -2);
            // The text sits at y 0.6, above the ok and cancel buttons at y -0.6, which are placed
            // 1.2 either side of centre.
            dialog.mesh = WorldText(dialog.transform, "text", 0, 0.6f);
            dialog.buttonOk = SimpleButton(dialog.transform, "ok", -1.2f, -0.6f, new Vector3(2, 0.8f, 0), "OK");
            dialog.buttonCancel = SimpleButton(dialog.transform, "cancel", 1.2f, -0.6f, new Vector3(2, 0.8f, 0), "buttonCancel");

            // The pass message: a popup with a text (the state sends an empty one) and one button.
            Popup("PassMessage", "on_message_pass_show", "on_message_pass_hide", "pass").transform.localPosition = new Vector3(0, -150, 0);

            // The coins node sits at (0, 0.5) in front of the field, at z -1.5.
            GameObject coinsObject = Node("Coins", game, 0, 0.5f, -1.5f);
            Assigner(coinsObject, "on_coints");
            CointsDissolution coins = coinsObject.Add<CointsDissolution>();
            // Two showers: the points text one unit above the result text.
            coins.coinsShower = Shower(coins.transform, "points", 0, 1);
            coins.messagerShower = Shower(coins.transform, "result", 0, 0);
            coins.soundShow = Sound(coins.transform, "soundShow");
        }

        /// <summary>
        /// Makes a text node whose TextMesh is handed to a ConverterTextMesh on the same object,
        /// with both its scale and its colour conversion switched on.
        /// </summary>
        static ConverterTextMesh Shower(Transform parent, string name, float x, float y)
        {
            GameObject go = Node(name, parent, x, y);
            TextMesh mesh = go.Add<TextMesh>();
            return go.Add<ConverterTextMesh>(c =>
            {
                c.meshPoints = mesh;
                c.convertScale = true;
                c.convertColor = true;
            });
        }

        /// <summary>
        /// The in-game menu: its tabs (menu, statistics, help, chat) down the right edge, and the panel
        /// with an inset for each tab that drops into view while the menu is shown. The menu inset carries
        /// the buttons Anew and Exit, the sound and backlight switches and the move type's check boxes.
        /// </summary>
        static void BuildMenu(Transform game)
        {
            GameObject menuObject = Node("Menu", game, 0, 0, -3);
            Assigner(menuObject, "on_menu_show", "on_menu_hide", "on_menu");
            // A 0.3 move time, the same as the picker's curtain.
            MenuController menu = menuObject.Add<MenuController>(m => m.timeMenuMoveming = 0.3f);
            // The order of the tab names sets each tab's place from top to bottom and must match
            // the insets array at the end of this method.
            string[] tabNames = { "menu", "statistics", "help", "chat" };
            menu.buttons = new MenuPanelButton[tabNames.Length];
            menu.meshForTranslate = new TextMesh[tabNames.Length];
            for (int i = 0; i < tabNames.Length; i++)
            {
                // Tabs run down the right edge at x 8.2, 0.9 apart: y 4.5, 3.6, 2.7 and 1.8.
                GameObject tab = Node(tabNames[i], menu.transform, 8.2f, 4.5f - 0.9f * i);
                MenuPanelButton panelButton = tab.Add<MenuPanelButton>(b =>
                {
                    // The node's name, which is the tab name, becomes the button's name, so the
                    // tab name is also its key.
                    b.nameButton = tab.name;
                    b.nameSpriteActive = "tab active";
                    b.nameSpriteInactive = "tab";
                });
                panelButton.sprite = tab.Add<tk2dSprite>();
                tab.GetComponent<MeshRenderer>().size = new Vector3(1.1f, 0.8f, 0);
                // The collider copies the tab's 1.1 by 0.8 art, with a depth of 0.2.
                tab.Add<BoxCollider>(c => c.size = new Vector3(1.1f, 0.8f, 0.2f));
                panelButton.button = tab.Add<tk2dEmptyButton>();
                // The label is given the raw tab name and kept in meshForTranslate, not translated
                // here.
                menu.meshForTranslate[i] = WorldText(tab.transform, "label", 0, 0, tabNames[i]);
                menu.buttons[i] = panelButton;
            }
            menu.positionShow = Child<Transform>(menu.transform, "positionShow");
            // The panel sits at the origin when shown and 30 units up when hidden.
            menu.positionHide = Child<Transform>(menu.transform, "positionHide", 0, 30);
            menu.smooth = Child<SmoothMovement>(menu.transform, "panel");
            Transform panel = menu.smooth.transform;
            // The background sits at z 1, behind the panel's contents, and at 15 by 9 it covers
            // most of the 17.8 by 10 view.
            menu.background = Child<SpriteRenderer>(panel, "background", 0, 0, 1);
            menu.background.size = new Vector3(15, 9, 0);

            GameObject buttonsObject = Node("Buttons", panel);
            buttonsObject.Add<ButtonsControllerAssigner>();
            // The close button sits at (6.6, 3.8), the same spot as the statistics close button.
            buttonsObject.Add<ButtonsController>().buttons = new[] { SimpleButton(buttonsObject.transform, "Escape", 6.6f, 3.8f, new Vector3(1, 0.6f, 0), "close") };

            // Inset order matches tabNames. MenuBlock, Statistics and Help set nameInset to
            // "menu", "statistics" and "help", and Chat is given the chat tab, buttons[3].
            menu.insets = new MenuInset[] { MenuBlock(panel), Statistics(panel), Help(panel), Chat(panel, menu.buttons[3].transform) };
        }

        /// <summary>
        /// Builds the main inset: the Anew and Exit buttons, two switches and two check boxes.
        /// </summary>
        static MenuBlockComponent MenuBlock(Transform panel)
        {
            MenuBlockComponent block = Node("MenuBlock", panel).Add<MenuBlockComponent>(b => b.nameInset = "menu");
            Assigner(block.gameObject, null, null, "on_menu_main");
            Vector3 size = new Vector3(2.4f, 0.8f, 0);
            // Both buttons are given a null label, so SimpleButton adds no translated text to
            // them.
            block.buttons = new[] { SimpleButton(block.transform, "Anew", -2, 2, size, null), SimpleButton(block.transform, "Exit", 2, 2, size, null) };
            // The labels hold the raw keys "anew" and "exit", kept in meshForLocalization instead
            // of being translated once at build time.
            block.meshForLocalization = new[] { WorldText(block.buttons[0].transform, "label", 0, 0, "anew"), WorldText(block.buttons[1].transform, "label", 0, 0, "exit") };
            block.switchMusic = Switch(block.transform, "music", -2, 0.5f);
            block.switchBacklight = Switch(block.transform, "backlight", 2, 0.5f);
            // The out argument hands back the check-mark sprite straight into the block's image
            // field.
            block.checkBoxDragDrop = CheckBox(block.transform, "drag_and_drop", -2, -1, out block.imageDragAndDrop);
            block.checkBoxDoubleClick = CheckBox(block.transform, "double_tap", 2, -1, out block.imageDoubleClick);
            return block;
        }

        /// <summary>
        /// Makes a 1.2 by 0.6 switch with a handle between the off point at x -0.3 and the on point
        /// at +0.3, and a small light near its right edge.
        /// </summary>
        static SwitchBoxComponent Switch(Transform parent, string name, float x, float y)
        {
            GameObject go = Node(name, parent, x, y);
            go.Add<tk2dSprite>().GetComponent<MeshRenderer>().size = new Vector3(1.2f, 0.6f, 0);
            go.Add<BoxCollider>(c => c.size = new Vector3(1.2f, 0.6f, 0.2f));
            SwitchBoxComponent box = go.Add<SwitchBoxComponent>();
            box.button = go.Add<tk2dEmptyButton>();
            box.positionOn = Child<Transform>(go.transform, "positionOn", 0.3f, 0);
            box.positionOff = Child<Transform>(go.transform, "positionOff", -0.3f, 0);
            // The handle and the light sit at z -0.01, in front of the switch's own sprite.
            box.handle = WorldSprite(go.transform, "handle", 0, 0, new Vector3(0.5f, 0.5f, 0), -0.01f).transform;
            box.lightPoint = WorldSprite(go.transform, "light", 0.5f, 0, new Vector3(0.1f, 0.1f, 0), -0.01f).gameObject;
            return box;
        }

        /// <summary>
        /// Makes a 0.6 square check box with a 0.5 check-mark sprite. The mark is returned through
        /// image and the button is returned as the result.
        /// </summary>
        static tk2dEmptyButton CheckBox(Transform parent, string name, float x, float y, out tk2dSprite image)
        {
            GameObject go = Node(name, parent, x, y);
            go.Add<tk2dSprite>().GetComponent<MeshRenderer>().size = new Vector3(0.6f, 0.6f, 0);
            go.Add<BoxCollider>(c => c.size = new Vector3(0.6f, 0.6f, 0.2f));
            image = WorldSprite(go.transform, "check", 0, 0, new Vector3(0.5f, 0.5f, 0), -0.01f);
            return go.Add<tk2dEmptyButton>();
        }

        /// <summary>The table of each round's scores, a column for each player.</summary>
        static StatisticComponent Statistics(Transform panel)
        {
            GameObject go = Node("Statistics", panel);
            go.Add<StatisticAssigner>();
            StatisticComponent statistics = go.Add<StatisticComponent>(s => s.nameInset = "statistics");
            // The prototype sprite is made at the inset's origin.
            statistics.prototypeFish = WorldSprite(statistics.transform, "fish", 0, 0, new Vector3(0.3f, 0.2f, 0));
            statistics.positionTop = Child<Transform>(statistics.transform, "positionTop", 0, 2.3f);
            statistics.positionDown = Child<Transform>(statistics.transform, "positionDown", 0, -2.3f);
            // The selector is 12 wide, spanning the table's columns, and sits at z +0.01, behind
            // the texts.
            statistics.selector = WorldSprite(statistics.transform, "selector", 0, 0, new Vector3(12, 0.5f, 0), 0.01f).transform;
            statistics.columns = new Transform[4];
            statistics.namesPlayers = new TextMesh[4];
            statistics.totalCount = new TextMesh[4];
            // Four columns, each with its name at y 3.1 and its total at -3.1.
            for (int i = 0; i < 4; i++)
            {
                statistics.columns[i] = Child<Transform>(statistics.transform, "column" + i);
                statistics.namesPlayers[i] = WorldText(statistics.columns[i], "name", 0, 3.1f);
                statistics.totalCount[i] = WorldText(statistics.columns[i], "total", 0, -3.1f);
            }
            // Column places for each player count. Two columns sit at ±2.5; three at -4, 0 and 4
            // (4 apart); four at -4.8, -1.6, 1.6 and 4.8 (3.2 apart).
            statistics.positions2Players = Points(statistics.transform, "two", -2.5f, 2.5f);
            statistics.positions3Players = Points(statistics.transform, "three", -4, 0, 4);
            statistics.positions4Players = Points(statistics.transform, "four", -4.8f, -1.6f, 1.6f, 4.8f);
            // Three dividers, enough to separate four columns.
            statistics.columnCenter = new Transform[3];
            for (int i = 0; i < 3; i++)
            {
                statistics.columnCenter[i] = WorldSprite(statistics.transform, "divider" + i, 0, 0, new Vector3(0.05f, 6, 0)).transform;
            }
            statistics.buttonClose = SimpleButton(statistics.transform, "close", 6.6f, 3.8f, new Vector3(1, 0.6f, 0), "close");
            return statistics;
        }

        /// <summary>Places for the columns at the given x.</summary>
        static Transform[] Points(Transform parent, string name, params float[] xs)
        {
            // One place per given x, all at y 0, named name + index. For example, "two0" and
            // "two1" for the two-player set.
            Transform[] points = new Transform[xs.Length];
            for (int i = 0; i < points.Length; i++)
            {
                points[i] = Child<Transform>(parent, name + i, xs[i], 0);
            }
            return points;
        }

        /// <summary>The rules of the game: a world-space canvas with the text and a close button.</summary>
        static HelpController Help(Transform panel)
        {
            HelpController help = Node("Help", panel).Add<HelpController>(h => h.nameInset = "help");
            Assigner(help.gameObject, "on_help_show", "on_help_hide");
            GameObject helpCanvas = UiNode("HelpCanvas", help.transform);
            helpCanvas.Add<Canvas>();
            // At scale 0.01, 100 canvas units make one world unit, so the close button at y -330
            // lands 3.3 units below the inset's centre.
            helpCanvas.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
            help.textHelp = Label(helpCanvas.transform, "rules");
            // The button calls the help controller's OnClickClose directly.
            Button(helpCanvas.transform, "close", help.OnClickClose).transform.localPosition = new Vector3(0, -330, 0);
            return help;
        }

        /// <summary>The helpers that some games show beside the field: the Muggins count of the ends.</summary>
        static void BuildHelpers(Transform game)
        {
            // The helpers sit at (-7.4, 0.5), at the view's left edge beside the field.
            HelpersComponent helpers = Node("Helpers", game, -7.4f, 0.5f).Add<HelpersComponent>();
            Assigner(helpers.gameObject, "on_helpers_show", "on_helpers_hide", "on_helpers");
            MugginsHelper muggins = Node("Muggins", helpers.transform).Add<MugginsHelper>();
            muggins.meshCenter = WorldText(muggins.transform, "ends", 0, 0);
            // A centre text with four texts 0.5 away on each side, in the order left, right, up
            // and down.
            muggins.meshes = new[] { WorldText(muggins.transform, "left", -0.5f, 0), WorldText(muggins.transform, "right", 0.5f, 0), WorldText(muggins.transform, "up", 0, 0.5f), WorldText(muggins.transform, "down", 0, -0.5f) };
            muggins.backgrounds = new[] { WorldSprite(muggins.transform, "background", 0, 0, new Vector3(1.4f, 1.4f, 0), 0.01f) };
            // Muggins is the only helper listed.
            helpers.helpers = new GameComponent[] { muggins };
        }

        /// <summary>A 2D Toolkit sprite whose placeholder art has the given size.</summary>
        static tk2dSprite WorldSprite(Transform parent, string name, float x, float y, Vector3 size, float z = 0)
        {
            // The optional z shifts the sprite's depth. Backgrounds in this file pass +0.01, and
            // handles and check marks pass -0.01.
            GameObject go = Node(name, parent, x, y, z);
            tk2dSprite sprite = go.Add<tk2dSprite>();
            go.GetComponent<MeshRenderer>().size = size;
            return sprite;
        }

        /// <summary>A world text; a key of the texts where the code translates it itself.</summary>
        static TextMesh WorldText(Transform parent, string name, float x, float y, string text = "")
        {
            // Every text is placed at z -0.01, so it is never at the same depth as a sprite made
            // with the default z of 0.
            TextMesh mesh = Node(name, parent, x, y, -0.01f).Add<TextMesh>();
            // The text defaults to empty. Callers pass either a key that their own code translates
            // or a string already translated.
            mesh.text = text;
            mesh.characterSize = 0.5f;
            return mesh;
        }

        /// <summary>A 2D Toolkit button with its collider and a label (a key of the texts, or none).</summary>
        static tk2dSimpleButton SimpleButton(Transform parent, string name, float x, float y, Vector3 size, string label)
        {
            GameObject go = Node(name, parent, x, y);
            go.Add<tk2dSprite>().GetComponent<MeshRenderer>().size = size;
            // The collider copies the button's size with a depth of 0.2, so the clickable area
            // matches the art.
            go.Add<BoxCollider>(c => c.size = new Vector3(size.x, size.y, 0.2f));
            tk2dSimpleButton button = go.Add<tk2dSimpleButton>();
            // The label is translated once, while the screen is built. A null label makes a button
            // with no text at all.
            if (label != null) WorldText(go.transform, "label", 0, 0, TextManager.GetString(label));
            return button;
        }

        /// <summary>
        /// Makes a named child with an AudioSource and returns the node, not the source.
        /// </summary>
        static GameObject Sound(Transform parent, string name)
        {
            GameObject go = Node(name, parent);
            go.Add<AudioSource>();
            return go;
        }

        /// <summary>A curtain over the whole view at the given depth.</summary>
        static SpriteRenderer Curtain(Transform parent, string name, float z)
        {
            SpriteRenderer curtain = Child<SpriteRenderer>(parent, name, 0, 0, z);
            // At 18 by 10 the curtain covers the whole view, which is 17.8 by 10.
            curtain.size = new Vector3(18, 10, 0);
            // Alpha 0: the curtain starts fully transparent.
            curtain.color = new Color(1, 1, 1, 0);
            return curtain;
        }

        /// <summary>
        /// Runs the set-up on the component and returns that same component, so configuration can
        /// chain inside expressions such as ConvertAll or an assignment.
        /// </summary>
        static T With<T>(this T component, Action<T> init) where T : Component
        {
            init(component);
            return component;
        }
    }
}
