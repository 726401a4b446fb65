using day.Plugins;

namespace DBStat
{
    /// <summary>
    /// The plug-in the host starts: it makes sure the drop table exists and opens the statistics
    /// window.
    /// </summary>
    public class DBStatPlugin : IPlugin
    {
        public void Start(IPublicContext publicContext)
        {
            CreateDropTable();
            new DemoPluginWindow(this, publicContext).Show();
        }

        /// <summary>
        /// The table of itemdrop.db that CharStat writes each drop to and that 掉落查看器 and
        /// Merger read.
        /// </summary>
        public static void CreateDropTable()
        {
            DbHelperSQLite.ExecuteSql("create table if not exists ItemDrop (Id integer primary key autoincrement, MachineName text, CharName text, Code text, Name text, Time text)");
        }
    }
}
