/*
 * Tests of the DBStat plug-in, driven through its statistics view, its forms and its SQLite
 * helper. The constructor points the connection string and the settings file into a new temporary
 * folder and creates the drop table there before any test body runs. Stat and StartStats build the
 * events and the view that the statistics tests feed. Ui.Get and Ui.Call reach private controls
 * and handlers by name. SmtpListener plays the mail server for the low-gold test. MyApp.Default
 * and DbHelperSQLite.connectionString are static, so every test sets the values it relies on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using day.Plugins;
using dayapi;
using DBStat;
using Xunit;

/// <summary>
/// Each test gets its own itemdrop.db and LocalSettings file in a new temporary folder, with the
/// drop table made as the plug-in's start makes it.
/// </summary>
public class DBStatTests
{
    /// <summary>
    /// xUnit makes a new instance of the class for each test, so each test gets its own folder name
    /// and database.
    /// </summary>
    readonly string dir = Path.Combine(Path.GetTempPath(), "dbstat-" + Guid.NewGuid().ToString("N"));

    public DBStatTests()
    {
        Directory.CreateDirectory(dir);
        DbHelperSQLite.connectionString = "datasource=" + Path.Combine(dir, "itemdrop.db");
        LocalSettings.FilePath = Path.Combine(dir, "LocalSettings.json");
        // This machine name is the first column that the drop viewer is expected to show at 647.
        MyApp.Default.machineName = "PC1";
        // This runs after the connection string is set, so the table is made in this test's
        // database.
        DBStatPlugin.CreateDropTable();
    }

    /// <summary>
    /// A fixed base time, so that the time text in the drop viewer can be compared exactly.
    /// </summary>
    static readonly DateTime T0 = new DateTime(2026, 12, 1, 20, 0, 0);

    /// <summary>
    /// Statistics of bot 1, Amazon, at minutes after T0. The defaults of 500 gold on the character
    /// and 20000 in the stash are what the gold text at 579 is checked against.
    /// </summary>
    static StatisticsInfo Stat(int reason, int minutes, long exp, uint levelNo, int stash = 20000)
    {
        return new StatisticsInfo { BotId = 1, CharacterName = "Amazon", Reason = reason, Time = T0.AddMinutes(minutes), Level = 20, Exp = exp, LevelNo = levelNo, Type = 1, GoldOnBack = 500, GoldInStash = stash };
    }

    /// <summary>
    /// The view gets one entry per Host bot, in the Host's order: Amazon, then Sorceress.
    /// </summary>
    static StatView StartStats()
    {
        var view = new StatView();
        view.InitAllChar(new Host());
        // The one-second timers overwrite TimeElapsed from a stopwatch; the events alone count here.
        foreach (var stat in view.AllCharStat)
        {
            Ui.Get<System.Timers.Timer>(stat, "_timer").Stop();
        }
        return view;
    }

    /// <summary>
    /// Rows come back in insertion order.
    /// </summary>
    static DataTable Drops()
    {
        return DbHelperSQLite.Query("select CharName, Code, Name, Time from ItemDrop order by Id").Tables[0];
    }

    [Fact]
    public void EventsMakeTheStatisticsOfTheirCharacter()
    {
        var view = StartStats();
        var amazon = view.AllCharStat[0];
        Assert.Equal(new[] { "Amazon", "Sorceress" }, view.AllCharStat.Select(c => c.CharName));
        // These are the state texts for State 1 and State 0 of the two Host bots.
        Assert.Equal(new[] { "等待", "已停止" }, view.AllCharStat.Select(c => c.RunState));

        view.UpdateByBotInfo(new BotInfo { Id = 1, State = 3 });
        view.UpdateByStatInfo(Stat(0, 0, 604702, 3));
        Assert.Equal("运行中", amazon.RunState);
        Assert.Equal(20.5, amazon.RealLevel);
        Assert.Equal("冰冷之原", amazon.Scene);
        Assert.Equal("普通MF", amazon.Job);
        Assert.Equal("500/20000", amazon.Gold);

        view.UpdateByLooted(new LootedItem { BotId = 1, Code = "rin", Name = "戒指", Time = T0.AddMinutes(10) });
        view.UpdateByStatInfo(Stat(6, 30, 654702, 4));
        // Time counts from the last event, the loot at 10 minutes.
        Assert.Equal(TimeSpan.FromMinutes(20), amazon.TimeElapsed);
        // Both values fit per-hour rates over the 20 minutes. 654702 − 604702 = 50000 exp in a
        // third of an hour gives 150000, and one loot in a third of an hour gives 3.
        Assert.Equal(150000, amazon.ExpAvg, 6);
        Assert.Equal(3, amazon.ItemDroppedAvg, 6);

        // Reasons 4 (died), 5 (timed out) and 1 (finished) follow, at levels 5, 6 and 6, which the
        // asserts below read back as the last died and last timed-out levels.
        view.UpdateByStatInfo(Stat(4, 35, 654702, 5));
        view.UpdateByStatInfo(Stat(5, 40, 654702, 6));
        view.UpdateByStatInfo(Stat(1, 45, 654702, 6));
        Assert.Equal(20.8, amazon.RealLevel);
        Assert.Equal(412.54, amazon.TimeToNextLevel.TotalSeconds, 2);
        Assert.Equal((1, "黑暗森林"), (amazon.Dead, amazon.LastDeadLevel));
        Assert.Equal((1, "黑色荒地"), (amazon.TimedOut, amazon.LastTimedOutLevel));
        Assert.Equal(("角色列表", "", 1, 1), (amazon.Scene, amazon.Job, amazon.GameFinished, amazon.ItemDropped));
        // The loot at 581 was for bot 1, so the Sorceress has none.
        Assert.Equal(0, view.AllCharStat[1].ItemDropped);

        // Three games of the Sorceress, the third one timed out.
        foreach (var reason in new[] { 1, 1, 5, 1 })
        {
            // These events carry only BotId and Reason, so the view has to find the character by
            // id.
            view.UpdateByStatInfo(new StatisticsInfo { BotId = 2, Reason = reason, Time = T0 });
        }
        Assert.Equal((3, 2), (view.AllCharStat[1].GameFinished, view.AllCharStat[1].GameSuccess));
    }

    [Fact]
    public void GameStartAfterADiedGameStillUpdates()
    {
        var view = StartStats();
        var amazon = view.AllCharStat[0];
        view.UpdateByStatInfo(Stat(0, 0, 604702, 3));
        view.UpdateByStatInfo(Stat(1, 5, 604702, 3));
        view.UpdateByStatInfo(Stat(4, 10, 604702, 5));
        view.UpdateByStatInfo(Stat(0, 12, 654702, 7));
        Assert.Equal("泰摩高地", amazon.Scene);
        Assert.Equal(20.8, amazon.RealLevel);
    }

    [Fact]
    public void LowGoldMailIsSentOnce()
    {
        new LocalSettings { Config = { isLowGoldNotify = true } }.Save();
        MyApp.Default.smtpAddress = "127.0.0.1";
        MyApp.Default.emailAddress = "bot@example.com";
        var view = StartStats();
        var mails = SmtpListener.Receive(() =>
        {
            view.UpdateByStatInfo(Stat(0, 0, 604702, 3, stash: 300));
            view.UpdateByStatInfo(Stat(0, 20, 604702, 3, stash: 300));
        });
        Assert.Single(mails);
        // Serve keeps the mail text in its original case, so the recipient header can be matched
        // exactly.
        Assert.Contains("To: bot@example.com", mails[0]);
    }

    [Fact]
    public void LootIsRecordedAndShownByTheDropViewer()
    {
        var view = StartStats();
        view.UpdateByLooted(new LootedItem { BotId = 2, Code = "r01", Name = "艾爾", Time = T0 });
        view.UpdateByLooted(new LootedItem { BotId = 1, Code = "rin", Name = "戒指", Time = T0.AddMinutes(1) });
        view.UpdateByLooted(new LootedItem { BotId = 1, Code = "amu", Name = "項鍊", Time = T0.AddMinutes(2) });

        using (var viewer = new 掉落查看器())
        {
            var grid = Ui.Get<DataGridView>(viewer, "dataGridView1");
            Assert.Equal(new[] { "項鍊", "戒指", "艾爾" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["名称"].Value));
            Assert.Equal(new object[] { "PC1", "Sorceress", "r01", "艾爾", "2026-12-01 20:00:00" }, grid.Rows[2].Cells.Cast<DataGridViewCell>().Select(c => c.Value));

            // The filter "r" matches the codes r01 and rin but not amu, which removes the necklace
            // row.
            Ui.Get<TextBox>(viewer, "textBox1").Text = "r";
            Ui.Call(viewer, "button1_Click", null, EventArgs.Empty);
            Assert.Equal(new[] { "戒指", "艾爾" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["名称"].Value));
        }
    }

    [Fact]
    public void MergeAddsOnlyTheMissingRowsOfEveryDatabase()
    {
        var other = Path.Combine(dir, "other");
        Directory.CreateDirectory(other);
        // The main connection string is kept so it can be restored at 669; from then on the merger
        // writes into the main database.
        var main = DbHelperSQLite.connectionString;
        DbHelperSQLite.ExecuteSql("insert into ItemDrop (MachineName, CharName, Code, Name, Time) values ('PC1', 'Amazon', 'rin', '戒指', '2026-12-01 20:00:00')");
        foreach (var name in new[] { "pc2.db", "pc3.db" })
        {
            DbHelperSQLite.connectionString = "datasource=" + Path.Combine(other, name);
            DBStatPlugin.CreateDropTable();
            DbHelperSQLite.ExecuteSql("insert into ItemDrop (MachineName, CharName, Code, Name, Time) values ('PC1', 'Amazon', 'rin', '戒指', '2026-12-01 20:00:00')");
            DbHelperSQLite.ExecuteSql("insert into ItemDrop (MachineName, CharName, Code, Name, Time) values ('PC2', 'Paladin', 'amu', '項鍊', '2026-12-01 21:00:00')");
        }
        DbHelperSQLite.connectionString = main;
        // The main database lives in dir, not in other, so it is not read as a source.
        MyApp.Default.dbDir = other;

        using (var merger = new Merger())
        {
            Assert.Equal(1, merger.Merge());
            Assert.Equal(2, Drops().Rows.Count);
            Assert.Equal(0, merger.Merge());
            Assert.Contains("新增 0 条", Ui.Get<Label>(merger, "label2").Text);

            Ui.Get<NumericUpDown>(merger, "numericUpDown1").Value = 5;
            Ui.Get<CheckBox>(merger, "checkBox1").Checked = true;
            // This is the WinForms Timer, since System.Windows.Forms is imported. An interval of 5
            // minutes is 300000 ms.
            var timer = Ui.Get<Timer>(merger, "timer1");
            Assert.True(timer.Enabled);
            Assert.Equal(5 * 60 * 1000, timer.Interval);
        }
    }

    [Fact]
    public void SettingsWindowSavesTheSettingsAndTheFlags()
    {
        using (var form = new 设置窗口(new Host()))
        {
            var choice = Ui.Get<ComboBox>(form, "comboBox1");
            Assert.Equal(new object[] { "Amazon", "Sorceress" }, choice.Items.Cast<object>());
            choice.SelectedIndex = 1;
            Ui.Get<TextBox>(form, "textBox5").Text = dir;
            Ui.Get<CheckBox>(form, "checkBox2").Checked = true;
            Ui.Call(form, "button1_Click", null, EventArgs.Empty);
        }
        Assert.Equal(("Sorceress", dir), (MyApp.Default.monitorChar, MyApp.Default.dbDir));
        var flags = new LocalSettings().Config;
        Assert.Equal((false, true), (flags.isSceneTimedOut, flags.isLowGoldNotify));
    }

    [Fact]
    public void AdvItemEditorAddsRemovesAndSavesTheItemList()
    {
        MyApp.Default.itemList = "歐姆,羅";
        using (var form = new AdvItemEditor())
        {
            Ui.Get<TextBox>(form, "textBox1").Text = "瑟";
            Ui.Call(form, "button1_Click", null, EventArgs.Empty);
            Ui.Get<ListBox>(form, "listBox1").SelectedIndex = 0;
            Ui.Call(form, "button2_Click", null, EventArgs.Empty);
            Ui.Call(form, "button3_Click", null, EventArgs.Empty);
        }
        Assert.Equal("羅,瑟", MyApp.Default.itemList);
    }

    [Fact]
    public void DbHelperRollsBackExistsAndGivesTheNextId()
    {
        // On an empty table the next id is expected to be 1; after one insert it is 2 (730).
        Assert.Equal(1, DbHelperSQLite.GetMaxID("Id", "ItemDrop"));
        // The third statement fails, so the whole batch, including the first insert, must roll
        // back. The table is then empty and Exists on count(*) is false. The lone ";" must be
        // accepted, as the second run at 728 shows.
        var statements = new ArrayList { "insert into ItemDrop (Code) values ('rin')", ";", "insert into NoSuchTable values (1)" };
        Assert.ThrowsAny<Exception>(() => DbHelperSQLite.ExecuteSqlTran(statements));
        Assert.False(DbHelperSQLite.Exists("select count(*) from ItemDrop"));

        statements.RemoveAt(2);
        DbHelperSQLite.ExecuteSqlTran(statements);
        Assert.True(DbHelperSQLite.Exists("select count(*) from ItemDrop where Code = @code", new System.Data.SQLite.SQLiteParameter("@code", "rin")));
        Assert.Equal(2, DbHelperSQLite.GetMaxID("Id", "ItemDrop"));

        // Each reader's connection closes with the reader, or at once when the query fails.
        var open = new HashSet<object>();
        // The set tracks connections that are open. Every reader below, including the failing
        // ones, must leave it empty.
        SQLiteConnectionEventHandler count = (s, e) =>
        {
            if (e.EventType == SQLiteConnectionEventType.Opened) open.Add(s);
            if (e.EventType == SQLiteConnectionEventType.Closed) open.Remove(s);
        };
        SQLiteConnection.Changed += count;
        try
        {
            using (var reader = DbHelperSQLite.ExecuteReader("select Code from ItemDrop"))
            {
                Assert.True(reader.Read());
            }
            DbHelperSQLite.ExecuteReader("select Code from ItemDrop where Code = @code", new SQLiteParameter("@code", "rin")).Close();
            Assert.ThrowsAny<Exception>(() => DbHelperSQLite.ExecuteReader("select * from NoSuchTable"));
            Assert.ThrowsAny<Exception>(() => DbHelperSQLite.ExecuteReader("select * from NoSuchTable where Code = @code", new SQLiteParameter("@code", "rin")));
        }
        finally
        {
            // The event is static, so the handler is removed even when an assert fails, and it
            // does not count connections in other tests.
            SQLiteConnection.Changed -= count;
        }
        Assert.Empty(open);
    }

    [Fact]
    public void SceneNamesAndToolsText()
    {
        var scene = new Scene();
        // Levels 0 and 137 fall outside the names, and 2 and 136 are inside them.
        Assert.Equal(("未知", "鲜血荒地", "崔斯特瑞姆", "未知"), (scene.GetLevelName(0), scene.GetLevelName(2), scene.GetLevelName(136), scene.GetLevelName(137)));
        // Tools is reached by reflection, by its name.
        var toString = typeof(Scene).Assembly.GetType("DBStat.Tools").GetMethod("ToString", new[] { typeof(object) });
        Assert.Equal("{Name=a,Count=3}", toString.Invoke(null, new object[] { new { Name = "a", Count = 3 } }));
        Assert.Equal("{Name=,Count=3}", toString.Invoke(null, new object[] { new { Name = (string)null, Count = 3 } }));
        Assert.Equal("", toString.Invoke(null, new object[] { null }));
    }
}

/// <summary>
/// A small SMTP server on this machine's port 25 that keeps the text of each mail it receives.
/// </summary>
static class SmtpListener
{
    /// <summary>
    /// The listener starts before send runs, so the mail client finds a server. Clients are served
    /// one at a time until Stop.
    /// </summary>
    public static List<string> Receive(Action send)
    {
        var mails = new List<string>();
        var listener = new TcpListener(IPAddress.Loopback, 25);
        var stopped = false;
        listener.Start();
        var server = Task.Run(() =>
        {
            try
            {
                // listener.Stop makes AcceptTcpClient throw. The when (stopped) filter swallows
                // only that exception; any other one faults the task, and Wait then throws it.
                while (true)
                {
                    using (var client = listener.AcceptTcpClient())
                    {
                        Serve(new StreamReader(client.GetStream()), new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" }, mails);
                    }
                }
            }
            catch (Exception) when (stopped)
            {
            }
        });
        try
        {
            send();
        }
        finally
        {
            stopped = true;
            listener.Stop();
        }
        // The wait, capped at 5 seconds, lets a client that is still being served finish before
        // the list is returned.
        server.Wait(5000);
        return mails;
    }

    /// <summary>
    /// A minimal SMTP dialogue. It greets with 220, advertises AUTH LOGIN, accepts any login and
    /// answers 250 to the other commands such as MAIL FROM and RCPT TO.
    /// </summary>
    static void Serve(StreamReader reader, StreamWriter writer, List<string> mails)
    {
        writer.WriteLine("220 localhost");
        string line;
        while ((line = reader.ReadLine()) != null)
        {
            // Commands are upper-cased so any case matches, while the DATA text is stored from
            // line and keeps its case.
            var command = line.ToUpperInvariant();
            if (command.StartsWith("EHLO"))
            {
                writer.WriteLine("250-localhost\r\n250 AUTH LOGIN");
            }
            else if (command.StartsWith("AUTH LOGIN"))
            {
                // When the username is not on the AUTH LOGIN line itself, the server asks for it
                // first, then asks for the password.
                if (command.Split(' ').Length < 3)
                {
                    writer.WriteLine("334 VXNlcm5hbWU6");
                    reader.ReadLine();
                }
                writer.WriteLine("334 UGFzc3dvcmQ6");
                reader.ReadLine();
                writer.WriteLine("235 ok");
            }
            else if (command == "DATA")
            {
                writer.WriteLine("354 go on");
                var mail = new StringBuilder();
                // The mail ends at a line holding a single dot.
                while ((line = reader.ReadLine()) != ".")
                {
                    mail.AppendLine(line);
                }
                mails.Add(mail.ToString());
                writer.WriteLine("250 queued");
            }
            else if (command == "QUIT")
            {
                writer.WriteLine("221 bye");
                return;
            }
            else
            {
                writer.WriteLine("250 ok");
            }
        }
    }
}
