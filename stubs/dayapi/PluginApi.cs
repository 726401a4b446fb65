// Stand-in of the bot host's plug-in API: only the types and members that DBStat uses, written
// from its calls. The real host is not available here.
using System;
using System.Collections.Generic;
using System.Windows;

namespace day.Plugins
{
    /// <summary>What the host calls on a plug-in it has loaded.</summary>
    public interface IPlugin
    {
        void Start(IPublicContext publicContext);
    }

    /// <summary>What a plug-in may ask of the host.</summary>
    public interface IPublicContext
    {
        List<BotInfo> GetAllBotInfos();
        void ShowGameAndBot(string id);
    }

    /// <summary>A plug-in's own window, kept by the host together with its plug-in.</summary>
    public class PluginWindow : Window
    {
        public IPlugin Plugin { get; }

        public PluginWindow(IPlugin plugin)
        {
            Plugin = plugin;
        }
    }

    public class BotInfo
    {
        public int Id { get; set; }
        public string CharacterName { get; set; }
        /// <summary>0 stopped, 1 waiting, 2 starting, 3 running, 4 resting.</summary>
        public int State { get; set; }
    }

    public class LootedItem
    {
        public int BotId { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public DateTime Time { get; set; }
    }

    public class StatisticsInfo
    {
        public int BotId { get; set; }
        public string CharacterName { get; set; }
        /// <summary>0 game started, 1 game finished, 4 died, 5 timed out, 6 status.</summary>
        public int Reason { get; set; }
        public DateTime Time { get; set; }
        public int Level { get; set; }
        public long Exp { get; set; }
        public uint LevelNo { get; set; }
        public int Type { get; set; }
        public int GoldOnBack { get; set; }
        public int GoldInStash { get; set; }
        public int GoldInPrivateStash { get; set; }
    }

    public static class PublicEvents
    {
        public delegate void BotInfoEventDelegate(BotInfo botInfo);
        public delegate void LootedItemEventDelegate(LootedItem lootedItem);
        public delegate void StatisticsInfoEventDelegate(StatisticsInfo statisticsInfo);

        public static event BotInfoEventDelegate OnBotInfoChanged;
        public static event LootedItemEventDelegate OnLootedItem;
        public static event StatisticsInfoEventDelegate OnStatisticsInfo;

        internal static void Raise(BotInfo botInfo) => OnBotInfoChanged?.Invoke(botInfo);
        internal static void Raise(LootedItem lootedItem) => OnLootedItem?.Invoke(lootedItem);
        internal static void Raise(StatisticsInfo statisticsInfo) => OnStatisticsInfo?.Invoke(statisticsInfo);
    }
}
