/*
 * Keeps one CharStat per bot for data binding and feeds bot events into it. StatView builds the
 * list from the bots reported by the plugin context, then forwards bot-state, statistics and loot
 * events to every entry whose Id matches the event's BotId text. Each CharStat turns those events
 * into bindable values (run state, level, experience, gold, scene, game counts, deaths, timeouts
 * and drops) and derives hourly rates, average game time, a fractional level and time to next
 * level from them. A one-second timer copies its zone and total stopwatches into TC and
 * TimeElapsed, and UpdateByBotInfo starts and stops the total one. Loot events are also written to
 * the SQLite ItemDrop table through DbHelperSQLite.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SQLite;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using System.Diagnostics;
using System.Timers;
using Microsoft.VisualBasic;
using day.Plugins;

namespace DBStat
{
    //职责，管理charStat对象，根据统计结果创建charStat对象，更新charStat对象
    public class StatView : BindableBase
    {
        /// <summary>
        /// Observable, so entries added by InitAllChar show up in bound views without a property
        /// change.
        /// </summary>
        private ObservableCollection<CharStat> statList = new ObservableCollection<CharStat>();
        public ObservableCollection<CharStat> AllCharStat
        {
            get { return this.statList; }
            set
            {
                // Later updates reach only entries in the collection set here, so entries not
                // carried over stop receiving events.
                this.statList = value;
                this.OnPropertyChanged("AllCharStat");
            }
        }

        /// <summary>
        /// Adds one CharStat per bot, keyed by the bot Id in text form, then applies that bot's
        /// current state. Entries are added unconditionally, so calling this twice creates a second
        /// set. UpdateByBotInfo scans the whole list, so an older entry with the same Id is updated
        /// too.
        /// </summary>
        public void InitAllChar(IPublicContext publicContext)
        {
            List<BotInfo> botInfos = publicContext.GetAllBotInfos();
            foreach (var i in Enumerable.Range(0, botInfos.Count))
            {
                var id = botInfos[i].Id.ToString();
                var name = botInfos[i].CharacterName.ToString();
                AllCharStat.Add(new CharStat() { CharName = name, Id = id });
                UpdateByBotInfo(botInfos[i]);
            }
        }

        /// <summary>
        /// Events for an Id with no entry are dropped; if several entries share the Id, each one
        /// receives the event.
        /// </summary>
        public void UpdateByLooted(LootedItem loot)
        {
            var bot_id = loot.BotId.ToString();
            foreach (var charStat in AllCharStat)
            {
                if (charStat.Id == bot_id)
                {
                    charStat.UpdateByLooted(loot);
                }
            }
        }   
        
        
        /// <summary>
        /// Same Id matching as UpdateByLooted.
        /// </summary>
        public void UpdateByStatInfo(StatisticsInfo statInfo)
        {
            var bot_id = statInfo.BotId.ToString();
            foreach (var charStat in AllCharStat)
            {
                if (charStat.Id == bot_id)
                {
                    charStat.UpdateByStatInfo(statInfo);
                }
            }
        }

        /// <summary>
        /// Same Id matching as UpdateByLooted.
        /// </summary>
        public void UpdateByBotInfo(BotInfo bot)
        {           
            var bot_id = bot.Id.ToString();
            foreach (var charStat in AllCharStat)
            {
                if (charStat.Id == bot_id)
                {
                    charStat.UpdateByBotInfo(bot);
                }
            }
        }


    }

    /// <summary>
    /// Per-bot state written by the three Update methods and the timer. Every public setter except
    /// Id raises OnPropertyChanged for binding.
    /// </summary>
    public class CharStat : BindableBase
    {
        private string[] scriptNames = new string[] { "Run Countess", "Run ThePit",
            "Run Andariel", "Run StonyTomb", "Run AncientTunnels", "Run Summoner", "Run Duriel", "Run SpiderCave", "Run SwampyPit", "Run LootChest",
            "Run Act3Sewers", "Run 3C", "Run Mephisto", "Run Diablo", "Run Eldritch", "Run Shenk", "Run Abaddon", "Run PitOfAcheron", "Run Pindleskin",
            "Run Nihlathak", "Run DrifterCavern", "Run InfernalPit", "Run IcyCellar", "Run Baal", "Run MooMoo", "Run Temple", 
            "Run TerrorZone BloodMoor & DenOfEvil", "Run TerrorZone ColdPlains & Cave", "Run TerrorZone BurialGrounds & Crypt & Mausoleum",
            "Run TerrorZone StonyField", "Run TerrorZone DarkWood", "Run TerrorZone TowerCellar",
            "Run TerrorZone ThePit", "Run TerrorZone Jail", "Run TerrorZone Cathedral & Catacombs", "Run TerrorZone Tristram", "Run TerrorZone MooMooFarm",
            "Run TerrorZone SewersAct2", "Run TerrorZone RockyWaste & StonyTomb", "Run TerrorZone DryHills & HallsOfTheDead", "Run TerrorZone FarOasis", 
            "Run TerrorZone LostCity & ValleyOfSnakes & ClawViperTemple", "Run TerrorZone ArcaneSanctuary", "Run TerrorZone TalRashasTomb", "Run TerrorZone SpiderForest & SpiderCavern",
            "Run TerrorZone FlayerJungle & FlayerDungeon", "Run TerrorZone KurastBazaar & RuinedTemple & DisusedFane", "Run TerrorZone SewersLevelAct3", "Run TerrorZone Travincal", 
            "Run TerrorZone DuranceOfHate", "Run TerrorZone OuterSteppes & PlainsOfDespair", "Run TerrorZone CityOfTheDamned & RiverOfFlame", "Run TerrorZone ChaosSanctuary",
            "Run TerrorZone BloodyFoothills", "Run TerrorZone FrigidHighlands", "Run TerrorZone ArreatPlateau", "Run TerrorZone CrystallinePassage & FrozenRiver",
            "Run TerrorZone GlacialTrail", "Run TerrorZone NihlathaksTemple & HallsOfAnguish & HallsOfPain & HallsOfVaught", "Run TerrorZone TheAncientsWay & IcyCellar", 
            "Run TerrorZone TheWorldStoneKeep & ThroneOfDestruction & TheWorldstoneChamber" };

        private string[] scriptCN = new string[] { "女伯爵", "地穴", "安姐", "石制古墓", "古代", "召唤者",
            "督瑞尔", "蜘蛛巢穴", "沼泽地穴", "箱子", "下水道", "3C    ",
            "劳模", "超市", "Run Eldritch", "Run Shenk", "亚巴顿", "冥河地穴", "爆皮", "老尼", "漂泊者", "炼狱地穴",
            "冰窟", "巴尔", "牛关", "神殿", "鲜血荒地*", "冰冷之原*", "埋骨地*", "石块旷野*", "黑暗森林*",
            "遗忘高塔*", "地穴*", "监狱*", "地下墓穴*", "崔斯特姆*", "牛关*", "A2下水道*", "碎石荒地*",
            "干土高地*", "遥远绿洲*", "失落城市*", "秘法圣殿*", "塔拉夏墓*", "蜘蛛森林*", "剥皮森林*",
            "市集神殿*", "A3下水道*", "崔凡克*", "憎恨囚牢*", "外围荒原*", "罪罚之城*", "超市*", "血腥丘陵*",
            "冰冻高地*", "亚瑞高原*", "水晶通道*", "冰河小径*", "老尼神殿*", "先祖之路*", "世界之石*"
        };

        /// <summary>
        /// GetRealLevelAndTime reads entry Level-1 as the experience where the current level begins
        /// and entry Level as where the next begins. For level 2 that gives 500 and 1500. The 100
        /// entries cover levels 1 to 99.
        /// </summary>
        public long[] ExpTable = new long[] { 0,500,1500,3750,7875,
            14175,22680,32886,44396,57715,
            72144,90180,112725,140906,176132,
            220165,275207,344008,430010,537513,
            671891,839864,1049830,1312287,1640359,
            2050449,2563061,3203826,3902260,4663553,
            5493363,6397855,7383752,8458379,9629723,
            10906488,12298162,13815086,15468534,17270791,
            19235252,21376515,23710491,26254525,29027522,
            32050088,35344686,38935798,42850109,47116709,
            51767302,56836449,62361819,68384473,74949165,
            82104680,89904191,98405658,107672256,117772849,
            128782495,140783010,153863570,168121381,183662396,
            200602101,219066380,239192444,261129853,285041630,
            311105466,339515048,370481492,404234916,441026148,
            481128591,524840254,572485967,624419793,681027665,
            742730244,809986056,883294891,963201521,1050299747,
            1145236814,1248718217,1361512946,1484459201,1618470619,
            1764543065,1923762030,2097310703,2286478756,2492671933,
            2717422497,2962400612,3229426756,3520485254,3837739017 }; //quad value for bot, used to get Real Level




        /// <summary>
        /// The zone stopwatch starts at construction, before any event arrives. With AutoReset, the
        /// timer fires _timer_Tick about once a second for the object's lifetime. The total
        /// stopwatch stays stopped until UpdateByBotInfo sees state 3.
        /// </summary>
        public CharStat()
        {
            this._timeInCurrentZone.Start();
            this._timer.Elapsed += new ElapsedEventHandler(this._timer_Tick);
            this._timer.AutoReset = true;
            this._timer.Enabled = true;
        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so this can run at the same
        /// time as the Update methods.
        /// </summary>
        private void _timer_Tick(object sender, EventArgs eventArgs)
        {
            // Settings are read anew on every tick.
            var settings = new LocalSettings();
            var TS20mins = new TimeSpan(0, 20, 0);


            this.TC = this._timeInCurrentZone.Elapsed;
            // Once the zone time reaches 20 minutes with the timeout option on, the flag drops to
            // false, so this branch runs at most once per CharStat; nothing sets it back to true.
            if (settings.Config.isSceneTimedOut && TC >= TS20mins && (this._charName != null) && this._isSceneTimedOutNotify == true)
            {

                this._isSceneTimedOutNotify = false;
            }
            // TimeElapsed is overwritten from the total stopwatch every second, so an increment
            // made by a status event lasts only until the next tick. ExpAvg, GameAvg and
            // ItemDroppedAvg divide by this value.
            this.TimeElapsed = this._timeTotal.Elapsed;

        }

        #region Properties
        private string _id;
        private string _charName = "";
        private string _runState = "";
        private int _level;
        private TimeSpan _timeElapsed = TimeSpan.Zero;
        private TimeSpan _timeBlock = TimeSpan.Zero;
        private TimeSpan _tc = TimeSpan.Zero;
        private Stopwatch _timeInCurrentZone = new Stopwatch();
        private Stopwatch _timeTotal = new Stopwatch();
        private string _job = "未知";
        private string _scene = "";
        private long _exp;
        private string _gold = "";
        private double _expAvg;
        private TimeSpan _gameAvg = TimeSpan.Zero;
        private int _gameFinished;
        private int _gameSuccess;
        private int _dead;
        private int _timedOut;
        private string _lastDeadLevel = "";
        private string _lastTimedOutLevel = "";
        private int _itemDropped;
        private double _itemDroppedAvg;
        private TimeSpan _lastCreated;
        private Timer _timer = new Timer(1000);

        /// <summary>
        /// Cleared by the first start, status, death, timeout or loot event. The start, status and
        /// death branches that clear it also take _expLast as the experience baseline.
        /// </summary>
        private bool _isFirstLog = true;
        private TimeSpan _timeToNextLevel = TimeSpan.Zero;
        private DateTime _lastActionTaken;
        /// <summary>
        /// Experience baseline for ExpAvg; zero means unset, and while it is zero ExpAvg is not
        /// computed.
        /// </summary>
        private long _expLast = 0;
        private Scene _sceneNames = new Scene();
        private double _realLevel;
        /// <summary>
        /// Set once the low-gold mail has been sent and never reset, so at most one mail goes out
        /// per CharStat.
        /// </summary>
        private bool _lowGoldNotified = false;

        private bool _isSceneTimedOutNotify = true;

        #endregion

        /// <summary>
        /// Type values 1 to 4 get their own labels; 0 and any value outside 0 to 4 share one label.
        /// </summary>
        private string JobString(int jobId)
        {
            switch (jobId)
            {
                case 0:
                    {
                        return "未知";
                        
                    }
                case 1:
                    {
                        return "普通MF";
                    }
                case 2:
                    {
                        return "恐怖地带";
                    }
                case 3:
                    {
                        return "练级中";
                    }                
                case 4:
                    {
                        return "跟随中";
                    }
                default:
                    {
                        return "未知";
                    }
            }
        }


        /// <summary>
        /// State 3 starts the total stopwatch, and 0 and 4 stop both stopwatches. States 1 and 2
        /// only change the label, and other values leave RunState and the clocks as they are. The
        /// zone stopwatch is restarted only by the statistics events.
        /// </summary>
        public void UpdateByBotInfo(BotInfo bot)
        {
            if (bot.State == 3)
            {
                this.RunState = "运行中";
                this._timeTotal.Start();
            }
            if (bot.State == 1)
            {
                this.RunState = "等待";

            }
            if (bot.State == 0)
            {
                this.RunState = "已停止";
                this._timeInCurrentZone.Stop();
                this._timeTotal.Stop();
            }
            if (bot.State == 2)
            {
                this.RunState = "启动中";

            }
            if (bot.State == 4)
            {
                this.RunState = "倒班休息中";
                this._timeTotal.Stop();
                this._timeInCurrentZone.Stop();
            }
            

        }    

        /// <summary>
        /// Dispatches on statInfo.Reason: 0 game start, 1 game finish, 6 status, 4 death, 5
        /// timeout. Any other code only sets _exp and possibly _expLast.
        /// </summary>
        public void UpdateByStatInfo(StatisticsInfo statInfo)
        {

            
            // _exp is written directly, without a change notification, before any branch runs.
            // _expLast is captured from the first positive experience seen.
            this._exp = Convert.ToInt64(statInfo.Exp);
            if (this._expLast == 0 && statInfo.Exp > 0)
            {
                this._expLast = Convert.ToInt64(statInfo.Exp);

            }
            //Game Started
            if (statInfo.Reason == 0)
            {
                // Restart zeroes the zone clock and keeps it running, so TC counts from the start
                // of this game.
                _timeInCurrentZone.Restart();

                if (this._isFirstLog)
                {
                    this._lastActionTaken = statInfo.Time;
                    this._isFirstLog = false;
                    this._expLast = Convert.ToInt64(statInfo.Exp);

                }
                else
                {
                    this._lastActionTaken = statInfo.Time;
                    // Average game time is total running time over successful games: 3,600,000 ms
                    // over 12 games gives 300,000 ms, or 5 minutes. It is skipped while
                    // GameSuccess is zero, so there is no division by zero.
                    if (GameSuccess > 0)
                        this.GameAvg = TimeSpan.FromMilliseconds(Convert.ToInt64(TimeElapsed.TotalMilliseconds / GameSuccess));
                }
                // Gold is shown as carried/stash; private stash gold is not included in this text.
                this.Gold = statInfo.GoldOnBack + "/" +  statInfo.GoldInStash;
                this.Level = statInfo.Level;
                this.Exp = Convert.ToInt64(statInfo.Exp);
                // Must follow the Level and Exp assignments above. The ExpAvg it uses for time to
                // next level is still the previous value, because ExpAvg is recomputed below.
                GetRealLevelAndTime();
                this.Scene = _sceneNames.GetLevelName(statInfo.LevelNo);
                this.Job = JobString(statInfo.Type);
                if (this.TimeElapsed != TimeSpan.Zero && this._expLast != 0)
                {
                    // Hourly experience since the baseline: 10,000 exp against a baseline of 4,000
                    // over 2 hours of TimeElapsed gives 3,000 per hour.
                    this.ExpAvg = (this.Exp - this._expLast) / this._timeElapsed.TotalHours;                    
                }

                var settings = new LocalSettings();
                // Mail is sent only above level 13, when stash plus private stash gold is below
                // 1000, the option is on and no mail has been sent yet.
                if(statInfo.Level > 13 && statInfo.GoldInStash + statInfo.GoldInPrivateStash < 1000 && this._lowGoldNotified == false && settings.Config.isLowGoldNotify)
                {
                    var mail = new EMailUtil();
                    mail.LowGoldNotify(statInfo.CharacterName);
                    this._lowGoldNotified = true;
                }

            }



            // Game Finished
            if (statInfo.Reason == 1)
            {
                // The zone clock restarts to time the stay at the character list.
                _timeInCurrentZone.Restart();

                if (!this._isFirstLog)
                {
                    this._lastActionTaken = statInfo.Time;
                }               

                this.Scene = "角色列表";
                this.Job = "";
                if (this.TimeElapsed != TimeSpan.Zero && this._expLast != 0)
                {
                    this.ExpAvg = (this.Exp - this._expLast) / this._timeElapsed.TotalHours;                 
                }
                // A finished game counts as successful here; a later death or timeout event takes
                // one back off GameSuccess, while GameFinished keeps it.
                this.GameSuccess += 1;
                this.GameFinished += 1;


            }
            //Status
            if (statInfo.Reason == 6)
            {
                try
                {
                    // Start sits in an empty catch and Restart follows anyway, so the zone clock
                    // ends up running from zero.
                    TimeInCurrentZone.Start();
                }
                catch (Exception)
                {
                }
                TimeInCurrentZone.Restart();



                if (this._isFirstLog)
                {
                    this._lastActionTaken = statInfo.Time;
                    this._isFirstLog = false;
                    this._expLast = Convert.ToInt64(statInfo.Exp);
                }
                else
                {
                    // Adds the time between the previous event and this one.
                    this.TimeElapsed += statInfo.Time - this._lastActionTaken;
                    this._lastActionTaken = statInfo.Time;
                }
                this.Gold = statInfo.GoldOnBack + "/" + statInfo.GoldInStash;
                this.Level = statInfo.Level;
                this.Exp = Convert.ToInt64(statInfo.Exp);
                GetRealLevelAndTime();
                this.Scene = _sceneNames.GetLevelName(statInfo.LevelNo);
                this.Job = JobString(statInfo.Type);
                if (this.TimeElapsed != TimeSpan.Zero && this._expLast != 0)
                {
                    this.ExpAvg = (this.Exp - this._expLast) / this._timeElapsed.TotalHours;
                    // Drops per hour: 6 drops over 1.5 hours gives 4. It is computed only under
                    // the same guard as ExpAvg.
                    this.ItemDroppedAvg = this.ItemDropped / this.TimeElapsed.TotalHours;

                }

            }
            //Dead
            if (statInfo.Reason == 4)
            {

                // Death events also record level, experience, scene and gold, so the display stays
                // current after a death.
                if (this._isFirstLog)
                {
                    this._lastActionTaken = statInfo.Time;
                    this._isFirstLog = false;
                    this._expLast = Convert.ToInt64(statInfo.Exp);
                }
                else
                {
                    this._lastActionTaken = statInfo.Time;

                }

                this.Level = statInfo.Level;
                this.Exp = Convert.ToInt64(statInfo.Exp);
                GetRealLevelAndTime();
                this.Scene = _sceneNames.GetLevelName(statInfo.LevelNo);
                this.Gold = statInfo.GoldOnBack + "/" + statInfo.GoldInStash;
                if (this.TimeElapsed != TimeSpan.Zero && this._expLast != 0)
                {
                    this.ExpAvg = (this.Exp - this._expLast) / this._timeElapsed.TotalHours;

                }
                this.Dead += 1;
                this.LastDeadLevel = _sceneNames.GetLevelName(statInfo.LevelNo);
                // Takes one game back off GameSuccess; unlike the timeout branch, there is no
                // check for a positive count.
                this.GameSuccess -= 1;
            }
            if (statInfo.Reason == 5)
            {
                // Neither path here clears _isFirstLog; the next block, which also matches code 5,
                // does.
                if (this._isFirstLog)
                {
                    this._lastActionTaken = statInfo.Time;
                }
                else
                {
                    this._lastActionTaken = statInfo.Time;

                }

                this.Scene = _sceneNames.GetLevelName(statInfo.LevelNo);
                // Counts the timeout and records the level it happened in.
                this.TimedOut += 1;
            this.LastTimedOutLevel = _sceneNames.GetLevelName(statInfo.LevelNo);
                // GameSuccess is reduced only while positive, so it stays at or above zero here.
                if (this.GameSuccess > 0)
                {
                    this.GameSuccess -= 1;
                }
            }
            // A second handler for the same code: on every timeout event it runs right after the
            // block above, clears the first-log flag and sets Scene again to the same name.
            if (statInfo.Reason == 5)
            {
                if (this._isFirstLog)
                {
                    this._lastActionTaken = statInfo.Time;
                    this._isFirstLog = false;
                }
                else
                {
                    this._lastActionTaken = statInfo.Time;

                }

                this.Scene = _sceneNames.GetLevelName(statInfo.LevelNo);
            }

        }

        /// <summary>
        /// A drop is recorded in itemdrop.db and changes only the item count and its hourly rate.
        /// Level, experience and timers are left alone.
        /// </summary>
        public void UpdateByLooted(LootedItem looted)
        {
            // Each drop becomes one row with this machine's name, the character, item code, item
            // name and time formatted as yyyy-MM-dd HH:mm:ss. A failed insert throws before any
            // counter changes.
            DbHelperSQLite.ExecuteSql("insert into ItemDrop (MachineName, CharName, Code, Name, Time) values (@MachineName, @CharName, @Code, @Name, @Time)",
                new SQLiteParameter("@MachineName", MyApp.Default.machineName), new SQLiteParameter("@CharName", this.CharName),
                new SQLiteParameter("@Code", looted.Code), new SQLiteParameter("@Name", looted.Name),
                new SQLiteParameter("@Time", looted.Time.ToString("yyyy-MM-dd HH:mm:ss")));

            if (this._isFirstLog)
            {
                this._lastActionTaken = looted.Time;
                this._isFirstLog = false;
            }
            else
            {
                this._lastActionTaken = looted.Time;

            }

            this.ItemDropped += 1;
            // Uses the TimeElapsed last written by the timer or a status event: 3 drops over 0.5
            // hours gives 6 per hour.
            this.ItemDroppedAvg = this.ItemDropped / this.TimeElapsed.TotalHours;
        }

        #region Properties

        /// <summary>
        /// The key StatView matches events against; it raises no change notification.
        /// </summary>
        public string Id
        {
            get { return this._id; }
            set { this._id = value; }
        }
        public string CharName
        {
            get { return this._charName; }
            set
            {                
                this._charName = value;
                this.OnPropertyChanged("CharName");
            }
        }
        public string RunState
        {
            get { return this._runState; }
            set
            {
                this._runState = value;
                this.OnPropertyChanged("RunState");
            }
        }

        public int Level
        {
            get { return this._level; }
            set
            {
                this._level = value;
                this.OnPropertyChanged("Level");
            }
        }
        public TimeSpan TimeElapsed
        {
            get { return this._timeElapsed; }
            set
            {
                this._timeElapsed = value;
                this.OnPropertyChanged("TimeElapsed");
            }
        }
         /// <summary>
         /// Time in the current zone, as last copied from the zone stopwatch by the timer.
         /// </summary>
         public TimeSpan TC
        {
            get { return this._tc; }
            set
            {
                this._tc = value;
                this.OnPropertyChanged("TC");
            }
        }
        /// <summary>
        /// Exposes the live stopwatch itself; the status branch starts and restarts it through this
        /// property.
        /// </summary>
        public Stopwatch TimeInCurrentZone
        {
            get { return this._timeInCurrentZone; }
            set
            {
                this._timeInCurrentZone = value;
                this.OnPropertyChanged("TimeInCurrentZone");
            }
        }

        public string Job
        {
            get { return this._job; }
            set
            {
                this._job = value;
                this.OnPropertyChanged("Job");
            }
        }

        public string Scene
        {
            get { return this._scene; }
            set
            {
                this._scene = value;
                this.OnPropertyChanged("Scene");
            }
        }

        public long Exp
        {
            get { return this._exp; }
            set
            {
                this._exp = value;
                this.OnPropertyChanged("Exp");
            }
        }

        public string Gold
        {
            get { return this._gold; }
            set
            {
                this._gold = value;
                this.OnPropertyChanged("Gold");
            }
        }

        public double ExpAvg
        {
            get { return this._expAvg; }
            set
            {
                this._expAvg = value;
                this.OnPropertyChanged("ExpAvg");
            }
        }

        public int GameFinished
        {
            get { return this._gameFinished; }
            set
            {
                this._gameFinished = value;
                this.OnPropertyChanged("GameFinished");
            }
        }
        public int GameSuccess
        {
            get { return this._gameSuccess; }
            set
            {
                this._gameSuccess = value;
                this.OnPropertyChanged("GameSuccess");
            }
        }
        public int Dead
        {
            get { return this._dead; }
            set
            {
                this._dead = value;
                this.OnPropertyChanged("Dead");
            }
        }
        public int TimedOut
        {
            get { return this._timedOut; }
            set
            {
                this._timedOut = value;
                this.OnPropertyChanged("TimedOut");
            }
        }
        /// <summary>
        /// Raises the notification even when the value is unchanged.
        /// </summary>
        public TimeSpan GameAvg
        {
            get { return this._gameAvg; }
            set
            {
                if (_gameAvg != value)
                {
                    this._gameAvg = value;
                }
                this.OnPropertyChanged("GameAvg");
            }
        }

        public int ItemDropped
        {
            get { return this._itemDropped; }
            set
            {
                this._itemDropped = value;
                this.OnPropertyChanged("ItemDropped");
            }
        }

        /// <summary>
        /// Like GameAvg, notifies on every assignment, equal values included.
        /// </summary>
        public double ItemDroppedAvg
        {
            get { return this._itemDroppedAvg; }
            set
            {
                if (this._itemDroppedAvg != value)
                {
                    this._itemDroppedAvg = value;
                }
                this.OnPropertyChanged("ItemDroppedAvg");
            }
        }

        public string LastDeadLevel
        {
            get { return this._lastDeadLevel; }
            set
            {

                this._lastDeadLevel = value;
                this.OnPropertyChanged("LastDeadLevel");
            }
        }

        public string LastTimedOutLevel
        {
            get { return this._lastTimedOutLevel; }
            set
            {

                this._lastTimedOutLevel = value;
                this.OnPropertyChanged("LastTimedOutLevel");
            }
        }

        public double RealLevel
        {
            get { return this._realLevel; }
            set
            {

                this._realLevel = value;
                this.OnPropertyChanged("RealLevel");
            }
        }
        public TimeSpan TimeToNextLevel
        {
            get { return this._timeToNextLevel; }
            set
            {

                this._timeToNextLevel = value;
                this.OnPropertyChanged("TimeToNextLevel");
            }
        }

        /// <summary>
        /// Level 99 is reported as 99.00 with no time left. Otherwise the share of the way from
        /// ExpTable[Level-1] to ExpTable[Level] is added to Level: level 2 with 1,000 exp gives
        /// (1000-500)/(1500-500)+2 = 2.5. Level must lie between 1 and 99 for the table lookups to
        /// stay in range.
        /// </summary>
        public void GetRealLevelAndTime()
        {
            
            if (Level == 99)
            {
                this.RealLevel = 99.00;
                this.TimeToNextLevel = TimeSpan.Zero;
            }
            else {
                this.RealLevel = Convert.ToDouble(Exp - ExpTable[Level-1]) 
                / Convert.ToDouble(ExpTable[Level] - ExpTable[Level-1])
                + Convert.ToDouble(Level);
                // Truncates rather than rounds to one decimal, so 2.58 shows as 2.5.
                this.RealLevel = Math.Floor(RealLevel * 10) / 10;
                if (this.ExpAvg > 0) {
                    // Remaining experience divided by the hourly rate gives hours, converted to
                    // milliseconds: 500 exp left at 1,000 per hour is 0.5 h, or 1,800,000 ms (30
                    // minutes). When ExpAvg is exactly zero neither branch runs and the previous
                    // value stays.
                    this.TimeToNextLevel 
                        = TimeSpan.FromMilliseconds((ExpTable[Level]-this.Exp) / this.ExpAvg * 1000 * 60 * 60);
                }
                else if(ExpAvg < 0)
                {
                    TimeToNextLevel = TimeSpan.Zero;
                }
                
            }
            
        }
        #endregion
    }



}
