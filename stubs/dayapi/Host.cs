// Stand-in of the bot host program: loads each plug-in from plugins\<name>\<name>.dll, starts it
// with a context of two bots and raises a short sequence of events. WPF: runs on Windows only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using day.Plugins;

namespace dayapi
{
    /// <summary>
    /// Loads the dll named after each subfolder of plugins, starts every concrete IPlugin type in
    /// it with this host as context, raises fixed bot, statistics and loot events, then runs the
    /// WPF application.
    /// </summary>
    public class Host : IPublicContext
    {
        private readonly List<BotInfo> bots = new List<BotInfo>
        {
            new BotInfo { Id = 1, CharacterName = "Amazon", State = 1 },
            new BotInfo { Id = 2, CharacterName = "Sorceress", State = 0 },
        };

        public List<BotInfo> GetAllBotInfos()
        {
            return bots;
        }

        public void ShowGameAndBot(string id)
        {
            MessageBox.Show("显示游戏和机器人 " + id);
        }

        [STAThread]
        public static void Main()
        {
            var app = new Application();
            var host = new Host();
            foreach (var dir in Directory.GetDirectories(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "plugins")))
            {
                var assembly = Assembly.LoadFrom(Path.Combine(dir, Path.GetFileName(dir) + ".dll"));
                foreach (var type in assembly.GetTypes().Where(t => typeof(IPlugin).IsAssignableFrom(t) && !t.IsAbstract))
                {
                    ((IPlugin)Activator.CreateInstance(type)).Start(host);
                }
            }

            var now = DateTime.Now;
            PublicEvents.Raise(new BotInfo { Id = 1, CharacterName = "Amazon", State = 3 });
            PublicEvents.Raise(new StatisticsInfo { BotId = 1, CharacterName = "Amazon", Reason = 0, Time = now, Level = 20, Exp = 540000, LevelNo = 3, Type = 1, GoldOnBack = 500, GoldInStash = 20000 });
            PublicEvents.Raise(new LootedItem { BotId = 1, Code = "rin", Name = "戒指", Time = now.AddMinutes(1) });
            PublicEvents.Raise(new LootedItem { BotId = 1, Code = "hp1", Name = "Minor Healing Potion", Time = now.AddMinutes(1) });
            PublicEvents.Raise(new StatisticsInfo { BotId = 1, CharacterName = "Amazon", Reason = 1, Time = now.AddMinutes(3), Level = 20, Exp = 560000 });
            app.Run();
        }
    }
}
