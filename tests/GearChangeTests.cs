/*
 * Drives the 装备分数设定 list window and the 高级拾取小助手 editor it owns through their private handlers with
 * Ui, then checks what they show and what they save. Each test first writes its own rules to
 * Equipable.json with OpenList, so the window starts from them; the other data files are copied
 * once by the static constructor. New and the edit click open the editor as an owned form, found
 * again through OwnedForms. Saved rules come back from SaveData or, after button5_Click, from
 * Equipable.json itself.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GearChange;
using Newtonsoft.Json;
using Xunit;

public class GearChangeTests
{
    /// <summary>
    /// OpenList and the save test both use this one path, so every test overwrites the same file
    /// before its window opens.
    /// </summary>
    static readonly string EquipablePath = Path.Combine(Application.StartupPath, "Equipable.json");
    /// <summary>
    /// Equipable.json is copied too, as a base, and is then rewritten by OpenList in each test.
    /// </summary>
    static readonly string[] DataFiles = { "Modifier.json", "Items.json", "Locale.json", "Equipable.json" };

    /// <summary>
    /// The forms read and write beside the running exe, which here is the test host: the data
    /// files are put there for the run, as they stand beside GearChange.exe.
    /// </summary>
    static GearChangeTests()
    {
        foreach (var name in DataFiles)
        {
            // The overwrite flag lets a later run replace copies left beside the test host by an
            // earlier one.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name), Path.Combine(Application.StartupPath, name), true);
        }
        // The copies are deleted when the domain unloads, so they don't stay beside the test host
        // after the run.
        AppDomain.CurrentDomain.DomainUnload += (s, e) => Array.ForEach(DataFiles, n => File.Delete(Path.Combine(Application.StartupPath, n)));
    }

    /// <summary>
    /// With no rules the file holds an empty ItemRules list. The window is built only after the
    /// write, so whatever it loads from Equipable.json is these rules.
    /// </summary>
    static 装备分数设定 OpenList(params ItemRule[] rules)
    {
        File.WriteAllText(EquipablePath, JsonConvert.SerializeObject(new AdvancedItemSettings { ItemRules = rules.ToList() }));
        var list = new 装备分数设定();
        list.Show();
        return list;
    }

    /// <summary>新建 on the list window; the editor it opens is owned by it.</summary>
    static 高级拾取小助手 New(装备分数设定 list)
    {
        Ui.Call(list, "button1_Click", null, EventArgs.Empty);
        // The last owned form is taken as the editor just opened; any form owned after it would
        // make the cast throw.
        return (高级拾取小助手)list.OwnedForms.Last();
    }

    static ItemRule SampleRule()
    {
        // Newtonsoft.Json accepts the unquoted keys and single quotes. As the other tests show,
        // ItemQualities 160 is 32 (套装) plus 128 (暗金), operators 3, 4 and 2 show as >, < and =, and
        // operator 1 leaves the present box unchecked while operator 0 keeps it checked.
        var rule = JsonConvert.DeserializeObject<ItemRule>(@"{ Id: 'r1', Title: '暗金头', ItemCodes: ['2', '4'], ItemTypes: ['helm', 'ring'],
            ItemQualities: 160, ReqStatRules: [
              { Modifier: 2, StatItems: [ { Operator: 3, Value: 5 }, { Operator: 4, Value: 9 }, { Operator: 2, Value: 7 } ] },
              { Modifier: 5, StatItems: [ { Operator: 1, Value: -1 } ] },
              { Modifier: 6, StatItems: [ { Operator: 0, Value: -1 } ] } ] }");
        return rule;
    }

    [Fact]
    public void ListWindowShowsTheRulesOfEquipableJson()
    {
        // Titles appear in file order, one entry per rule.
        using (var list = OpenList(SampleRule(), new ItemRule { Id = "r2", Title = "戒指" }))
        {
            Assert.Equal(new[] { "暗金头", "戒指" }, Ui.Items(list, "listBox1"));
        }
    }

    [Fact]
    public void NewOpensTheEditorWithTheDataFilesLoaded()
    {
        using (var list = OpenList())
        {
            var editor = New(list);
            Assert.Same(list, editor.Owner);
            // Affix entries read number:name and item entries name:code; the number before the
            // colon is what a saved rule stores, as 4:所有抗性 saves Modifier 4.
            Assert.Equal("2:敏捷", Ui.Items(editor, "listBox2")[1]);
            Assert.Equal(6, Ui.Items(editor, "listBox4").Length);
            // Locale names win over the names in Items.json.
            Assert.Equal(new[] { "戒指:1", "項鍊:2", "帽子:3", "骷髏帽:4", "Boots:5", "Chipped Amethyst:6", "艾爾:7" }, Ui.Items(editor, "listBox5"));
        }
    }

    [Fact]
    public void EditShowsTheRuleAndSavesItBackUnchanged()
    {
        var rule = SampleRule();
        using (var list = OpenList(new ItemRule { Id = "r0", Title = "other" }, rule))
        {
            // The second rule is selected, so the editor has to open the selected rule and not the
            // first one.
            Ui.Get<ListBox>(list, "listBox1").SelectedIndex = 1;
            Ui.Call(list, "button2_Click", null, EventArgs.Empty);
            var editor = (高级拾取小助手)list.OwnedForms.Last();

            Assert.Equal("暗金头", Ui.Get<TextBox>(editor, "TitleTextBox").Text);
            Assert.True(Ui.Get<CheckBox>(editor, "暗金").Checked);
            Assert.False(Ui.Get<CheckBox>(editor, "黄色").Checked);
            // Stored types and codes come back as display names: helm and ring as 头盔 and 戒指, codes
            // 2 and 4 as 項鍊 and 骷髏帽.
            Assert.Equal(new[] { "头盔", "戒指" }, Ui.Column(editor, "dataGridView3", 0));
            Assert.Equal(new[] { "項鍊", "骷髏帽" }, Ui.Column(editor, "dataGridView4", 0));
            Assert.Equal(new[] { "2:敏捷", "5:插槽數", "6:耐久度" }, Ui.Column(editor, "dataGridView1", 0));
            Assert.Equal(new[] { "True", "False", "True" }, Ui.Column(editor, "dataGridView1", 1));
            // Columns 2 to 7 of the first row hold Modifier 2's three operator and value pairs in
            // stored order.
            Assert.Equal(new[] { ">", "5", "<", "9", "=", "7" }, Enumerable.Range(2, 6).Select(c => Ui.Column(editor, "dataGridView1", c)[0]));
            // Picked entries leave the pick lists.
            Assert.DoesNotContain("头盔:helm", Ui.Items(editor, "listBox4"));
            Assert.DoesNotContain("骷髏帽:4", Ui.Items(editor, "listBox5"));

            // Comparing serialized JSON checks every field at once, including Id and the order of
            // the stat items.
            var saved = (ItemRule)Ui.Call(editor, "SaveData");
            Assert.Equal(JsonConvert.SerializeObject(rule), JsonConvert.SerializeObject(saved));
        }
    }

    [Fact]
    public void AffixSearchFiltersAndAnEmptySearchListsAll()
    {
        using (var list = OpenList())
        {
            var editor = New(list);
            // Text search converts with StrConv, which Mono does not support.
            if (Type.GetType("Mono.Runtime") == null)
            {
                Ui.Get<TextBox>(editor, "textBox1").Text = "抗性";
                Ui.Call(editor, "button1_Click", null, EventArgs.Empty);
                Assert.Equal(new[] { "4:所有抗性" }, Ui.Items(editor, "listBox2"));
            }
            // Clearing first means the six entries asserted below can only come from the empty
            // search refilling the list.
            Ui.Get<ListBox>(editor, "listBox2").Items.Clear();
            Ui.Get<TextBox>(editor, "textBox1").Text = "";
            Ui.Call(editor, "button1_Click", null, EventArgs.Empty);
            Assert.Equal(6, Ui.Items(editor, "listBox2").Length);
        }
    }

    [Fact]
    public void AffixConditionIsAddedSetAndRemoved()
    {
        using (var list = OpenList())
        {
            var editor = New(list);
            var grid = Ui.Get<DataGridView>(editor, "dataGridView1");
            // <- on an empty grid, -> and a double-click with no affix selected change nothing.
            Ui.Call(editor, "removeMod_Click", null, EventArgs.Empty);
            Ui.Call(editor, "addMod_Click", null, EventArgs.Empty);
            Ui.Call(editor, "listBox2_MouseDoubleClick", null, null);
            Assert.Equal(0, grid.RowCount);

            // Two ways of adding are used: a double-click through Pick, then a selection followed
            // by the -> handler.
            Ui.Pick(editor, "listBox2", "3:生命");
            var affixes = Ui.Get<ListBox>(editor, "listBox2");
            affixes.SelectedIndex = affixes.Items.IndexOf("5:插槽數");
            Ui.Call(editor, "addMod_Click", null, EventArgs.Empty);
            // Cells are set as a user would type them: column 2 is the operator, column 3 the
            // value and column 1 the present box.
            grid.Rows[0].Cells[2].Value = ">";
            grid.Rows[0].Cells[3].Value = "40";
            grid.Rows[1].Cells[1].Value = false;

            var rules = ((ItemRule)Ui.Call(editor, "SaveData")).ReqStatRules;
            // Rows save in grid order with one StatItem each: > and 40 become MoreThan 40, and the
            // unchecked box becomes IsNotPresent.
            Assert.Equal(new[] { 3, 5 }, rules.Select(r => r.Modifier));
            Assert.Equal("MoreThan", rules[0].StatItems.Single().Operator.ToString());
            Assert.Equal(40, rules[0].StatItems[0].Value);
            Assert.Equal("IsNotPresent", rules[1].StatItems.Single().Operator.ToString());

            // The current cell decides the row <- removes; here the 3:生命 row goes and 5:插槽數 stays.
            grid.CurrentCell = grid.Rows[0].Cells[0];
            Ui.Call(editor, "removeMod_Click", null, EventArgs.Empty);
            Assert.Equal(new[] { "5:插槽數" }, Ui.Column(editor, "dataGridView1", 0));
        }
    }

    [Fact]
    public void PickedTypeFiltersItemsKeepingTheFirstOfItsType()
    {
        using (var list = OpenList())
        {
            var editor = New(list);
            // The type search text 头 matches only the helm entry.
            Ui.Get<TextBox>(editor, "textBox4").Text = "头";
            Ui.Call(editor, "button3_Click_1", null, EventArgs.Empty);
            Assert.Equal(new[] { "头盔:helm" }, Ui.Items(editor, "listBox4"));

            Ui.Pick(editor, "listBox4", "头盔:helm");
            Assert.Equal(new[] { "helm" }, Ui.Column(editor, "dataGridView3", 1));
            // Picking a type narrows the item list to that type's items, here codes 3 and 4.
            Assert.Equal(new[] { "帽子:3", "骷髏帽:4" }, Ui.Items(editor, "listBox5"));
        }
    }

    [Fact]
    public void RemovingOnePickedTypeKeepsTheOthersOutOfThePickList()
    {
        using (var list = OpenList())
        {
            var editor = New(list);
            Ui.Pick(editor, "listBox4", "头盔:helm");
            Ui.Pick(editor, "listBox4", "戒指:ring");
            // A double-click on the header or on no entry changes nothing.
            Ui.Call(editor, "dataGridView3_DoubleClick", null, new DataGridViewCellEventArgs(0, -1));
            Ui.Pick(editor, "listBox4", "none");
            // Row 1 is ring, so this double-click removes it and leaves helm picked.
            Ui.Call(editor, "dataGridView3_DoubleClick", null, new DataGridViewCellEventArgs(0, 1));

            Assert.Equal(new[] { "helm" }, Ui.Column(editor, "dataGridView3", 1));
            // Six types less the one still picked leaves five; ring is back in the list.
            Assert.Equal(5, Ui.Items(editor, "listBox4").Length);
            // The type search leaves the picked type out too.
            Ui.Call(editor, "button3_Click_1", null, EventArgs.Empty);
            Assert.Equal(5, Ui.Items(editor, "listBox4").Length);
            Assert.DoesNotContain("头盔:helm", Ui.Items(editor, "listBox4"));
            Assert.Equal(new[] { "帽子:3", "骷髏帽:4" }, Ui.Items(editor, "listBox5"));
        }
    }

    [Fact]
    public void ItemsArePickedAndRemovedAndTheSearchFollowsThePickedTypes()
    {
        using (var list = OpenList())
        {
            var editor = New(list);
            Ui.Pick(editor, "listBox4", "戒指:ring");
            // Clearing before button4_Click makes the assert show only what the item search gives
            // for the picked ring type.
            Ui.Get<ListBox>(editor, "listBox5").Items.Clear();
            Ui.Call(editor, "button4_Click", null, EventArgs.Empty);
            Assert.Equal(new[] { "戒指:1" }, Ui.Items(editor, "listBox5"));

            // Removing the only picked type, row 0, brings back the items of other types picked
            // next.
            Ui.Call(editor, "dataGridView3_DoubleClick", null, new DataGridViewCellEventArgs(0, 0));
            Ui.Pick(editor, "listBox5", "項鍊:2");
            Ui.Pick(editor, "listBox5", "艾爾:7");
            // none is not in the list, so Pick clears the selection and the double-click adds
            // nothing.
            Ui.Pick(editor, "listBox5", "none");
            Assert.Equal(new[] { "2", "7" }, Ui.Column(editor, "dataGridView4", 1));
            // Picked items stay out of the list when a type or the search rebuilds it.
            Ui.Pick(editor, "listBox4", "符文:rune");
            // With rune picked the item list is empty, and rebuilding it with button4_Click gives
            // the same.
            Assert.Empty(Ui.Items(editor, "listBox5"));
            Ui.Call(editor, "button4_Click", null, EventArgs.Empty);
            Assert.Empty(Ui.Items(editor, "listBox5"));
            Ui.Call(editor, "dataGridView3_DoubleClick", null, new DataGridViewCellEventArgs(0, 0));
            Assert.DoesNotContain("艾爾:7", Ui.Items(editor, "listBox5"));

            // Row -1 is the header and changes nothing; row 0 is 項鍊, which returns to the item
            // list while 艾爾 stays picked.
            Ui.Call(editor, "dataGridView4_DoubleClick", null, new DataGridViewCellEventArgs(0, -1));
            Ui.Call(editor, "dataGridView4_DoubleClick", null, new DataGridViewCellEventArgs(0, 0));

            Assert.Equal(new[] { "7" }, Ui.Column(editor, "dataGridView4", 1));
            Assert.Contains("項鍊:2", Ui.Items(editor, "listBox5"));
            Assert.DoesNotContain("艾爾:7", Ui.Items(editor, "listBox5"));
        }
    }

    [Fact]
    public void QualityBoxesMakeTheQualityFlags()
    {
        using (var list = OpenList())
        {
            var editor = New(list);
            Ui.Get<CheckBox>(editor, "套装").Checked = true;
            Ui.Get<CheckBox>(editor, "暗金").Checked = true;
            // 套装 adds 32 and 暗金 128, the same 160 as SampleRule.
            Assert.Equal(32 + 128, (int)((ItemRule)Ui.Call(editor, "SaveData")).ItemQualities);
        }
    }

    [Fact]
    public void SaveAndCloseWritesEquipableJsonAndRefreshesTheList()
    {
        using (var list = OpenList(new ItemRule { Id = "r0", Title = "old" }))
        {
            var editor = New(list);
            Ui.Get<TextBox>(editor, "TitleTextBox").Text = "新规则";
            Ui.Pick(editor, "listBox4", "戒指:ring");
            Ui.Pick(editor, "listBox5", "戒指:1");
            Ui.Pick(editor, "listBox2", "4:所有抗性");
            Ui.Get<CheckBox>(editor, "黄色").Checked = true;
            // Saving appends the new rule after the existing one, in listBox1 and in
            // Equipable.json alike, which is why ItemRules[1] is read back; 黄色 alone gives 64.
            Ui.Call(editor, "button5_Click", null, EventArgs.Empty);

            Assert.True(editor.IsDisposed);
            Assert.Equal(new[] { "old", "新规则" }, Ui.Items(list, "listBox1"));
            var rule = JsonConvert.DeserializeObject<AdvancedItemSettings>(File.ReadAllText(EquipablePath)).ItemRules[1];
            Assert.Equal(new[] { "ring" }, rule.ItemTypes);
            Assert.Equal(new[] { "1" }, rule.ItemCodes);
            Assert.Equal(64, (int)rule.ItemQualities);
            Assert.Equal(4, rule.ReqStatRules.Single().Modifier);
        }
    }
}
