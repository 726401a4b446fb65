/*
 * A WPF plugin window that keeps a StatView as its DataContext and feeds it from three static
 * PublicEvents: bot info changes, looted items and statistics info. Looted items whose code is in
 * TrashCode are dropped before they reach the view. Buttons open WinForms tool windows, one
 * instance each; the instance is kept in a field and reused until it is disposed. On close the
 * window unsubscribes its handlers and closes any tool window still open.
 */
using day.Plugins;
using Microsoft.VisualBasic;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace DBStat
{
    /// <summary>
    /// Interaction logic for DemoPluginWindow.xaml
    /// </summary>
    public partial class DemoPluginWindow : PluginWindow
    {
        /// <summary>
        /// Context passed in by the plugin. It is used to initialise the StatView, to show a
        /// character's game and bot, and to build the settings form.
        /// </summary>
        private IPublicContext publicContext;
        /// <summary>
        /// Each tool-window field stays null until its button first opens the form. It is replaced
        /// once the form is disposed, and closed in PluginWindow_Closed.
        /// </summary>
        private 设置窗口 SettingForm = null;
        private Merger MergeDrop = null;
        private AdvItemEditor AdvItemEditor = null;
        private 掉落查看器 ItemDataForm = null;

        public System.Data.DataView DropDV = new System.Data.DataView();
        public System.Data.DataTable DropDT = new System.Data.DataTable();
        private StatView statView = new StatView();
        /// <summary>
        /// Item codes checked in PublicEvents_OnLootedItem. A looted item whose Code matches an
        /// entry exactly is ignored and never updates the StatView.
        /// </summary>
        private HashSet<string> TrashCode = new HashSet<string>() { "0sc", "aqv", "ass", "bbb", "bey", "bpl", "bps", "cqv", "elx", "eyz", "fed", "flg", "fng", "g34", "gcb", "gcg", "gcr", "gcv", "gcw", "gcy", "gfb", "gfg", "gfr", "gfv", "gfw", "gfy", "glb", "gld", "glg", "glr", "glw", "gly", "gpb", "gpg", "gpr", "gpv", "gpw", "gpy", "gsb", "gsg", "gsr", "gsv", "gsw", "gsy", "gzv", "hp1", "hp2", "hp3", "hp4", "hp5", "hpf", "hpo", "hrb", "hrn", "hrt", "ibk", "ice", "isc", "j34", "jaw", "key", "mp1", "mp2", "mp3", "mp4", "mp5", "mpf", "mpo", "mss", "qbr", "qey", "qhr", "qll", "r01", "r02", "r03", "r04", "r05", "r06", "r07", "r08", "r09", "r10", "r11", "r12", "r13", "r14", "r15", "r16", "r17", "r18", "r19", "rpl", "rps", "rvl", "rvs", "scz", "skc", "skf", "skl", "sku", "skz", "sol", "spe", "tbk", "tr1", "tr2", "tsc", "vip", "vps", "wms", "xyz", "yps" };
        public DemoPluginWindow(DBStatPlugin plugin, IPublicContext publicContext) : base(plugin)
        {
            this.publicContext = publicContext;
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            InitializeComponent();
            // PublicEvents is reached through the type, so these are static events. They hold this
            // window until PluginWindow_Closed removes the same three handlers.
            PublicEvents.OnLootedItem += PublicEvents_OnLootedItem;
            PublicEvents.OnStatisticsInfo += PublicEvents_OnStatisticsInfo;
            PublicEvents.OnBotInfoChanged += new PublicEvents.BotInfoEventDelegate(PublicEvents_OnBotInfoChanged);
            // InitAllChar runs on the StatView before it becomes the DataContext, so the bindings
            // attach to the view after it has been initialised.
            statView.InitAllChar(publicContext);
            this.DataContext = statView;
        }

        public void PublicEvents_OnBotInfoChanged(BotInfo botInfo)
        {
            statView.UpdateByBotInfo(botInfo);
        }
        public void PublicEvents_OnLootedItem(LootedItem lootedItem)
        {
            // HashSet lookup is case-sensitive with the default comparer, so a code that differs
            // only in case still passes through.
            if (!TrashCode.Contains(lootedItem.Code))
                statView.UpdateByLooted(lootedItem);

        }

        public void PublicEvents_OnStatisticsInfo(StatisticsInfo statisticsInfo)
        {
            statView.UpdateByStatInfo(statisticsInfo);
        }

        public void UpdateDrop()
        {
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Refresh makes the grid re-read its items, so rows show the current values even
            // without a change notification.
            StatGrid.Items.Refresh();
        }

        private void ShowGameAndBot(object sender, RoutedEventArgs e)
        {
            // SelectedItem is null when no row is selected. Otherwise it is the row's own CharStat,
            // whatever order the grid is sorted in.
            if (StatGrid.SelectedItem is CharStat charStat)
            {
                publicContext.ShowGameAndBot(charStat.Id);
            }
        }

        private void DetailedStat(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("功能开发中，敬请期待");
        }

        private void Drop_Click(object sender, RoutedEventArgs e)
        {

        }

        private void Stat_Click(object sender, RoutedEventArgs e)
        {

        }

        private void PluginWindow_Closed(object sender, EventArgs e)
        {
            // Removing the handlers stops the static events from calling into a closed window and
            // lets the window be collected.
            PublicEvents.OnLootedItem -= PublicEvents_OnLootedItem;
            PublicEvents.OnStatisticsInfo -= PublicEvents_OnStatisticsInfo;
            PublicEvents.OnBotInfoChanged -= PublicEvents_OnBotInfoChanged;
            // A modeless WinForms form that the user has already closed is disposed. The
            // IsDisposed check skips it so that Close is only called on forms that are still open.
            if (this.SettingForm != null && !this.SettingForm.IsDisposed)
            {
                this.SettingForm.Close();
            }
            if (this.ItemDataForm != null && !this.ItemDataForm.IsDisposed)
            {
                this.ItemDataForm.Close();
            }
            if (this.MergeDrop != null && !this.MergeDrop.IsDisposed)
            {
                this.MergeDrop.Close();
            }
            if (this.AdvItemEditor != null && !this.AdvItemEditor.IsDisposed)
            {
                this.AdvItemEditor.Close();
            }
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // The handler needs at least two entries, because it changes the second one. With zero
            // or one character it does nothing.
            if (statView.AllCharStat.Count > 1)
            {
                statView.AllCharStat[1].Level += 2;
            }
        }

        private void DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void Button_Click_3(object sender, RoutedEventArgs e)
        {
            // Opens the settings form only when none exists or the last one was closed and
            // disposed. Otherwise it focuses the existing form, so only one instance is open at a
            // time.
            if (this.SettingForm == null || this.SettingForm.IsDisposed)
            {
                this.SettingForm = new 设置窗口(this.publicContext);
                this.SettingForm.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
                this.SettingForm.Show();
            }
            else
            {
                this.SettingForm.Focus();
            }
        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            // Same single-instance pattern as the settings form. A new viewer is created only
            // after the previous one was closed.
            if (this.ItemDataForm == null || this.ItemDataForm.IsDisposed)
            {
                this.ItemDataForm = new 掉落查看器();
                this.ItemDataForm.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
                this.ItemDataForm.Show();
            }
            else
            {
                this.ItemDataForm.Focus();
            }
        }

        private void Button_Click_4(object sender, RoutedEventArgs e)
        {

            // Same single-instance pattern. The merger form is rebuilt only after the last one was
            // disposed.
            if (this.MergeDrop == null || this.MergeDrop.IsDisposed)
            {
                this.MergeDrop = new Merger();
                this.MergeDrop.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
                this.MergeDrop.Show();
            }
            else
            {
                this.MergeDrop.Focus();
            }
        }

        private void Button_Click_5(object sender, RoutedEventArgs e)
        {
        }

        private void Button_Click_6(object sender, RoutedEventArgs e)
        {
            // The fully qualified type name is needed because the field has the same name as the
            // AdvItemEditor class.
            if (this.AdvItemEditor == null || this.AdvItemEditor.IsDisposed)
            {
                this.AdvItemEditor = new DBStat.AdvItemEditor();
                this.AdvItemEditor.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
                this.AdvItemEditor.Show();
            }
            else
            {
                this.AdvItemEditor.Focus();
            }
        }

        private void Button_Click_7(object sender, RoutedEventArgs e)
        {
            try
            {
                // The path is built from the process working directory, not from the executable's
                // folder, so it only resolves when the host runs from its own folder. The empty
                // catch swallows any failure, such as a missing file, without notice.
                System.Diagnostics.Process.Start(Environment.CurrentDirectory + @"\plugins\DBStat\GearChange.exe");
            }
            catch { }
        }
    }
}
