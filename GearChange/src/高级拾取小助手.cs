/*
 * Edits one pickup rule from an AdvancedItemSettings object in a Windows Forms dialog. The Load
 * handler reads Modifier.json, Locale.json and Items.json into Modifiers, Locale and ItemCodes,
 * groups the items into ItemTypes, fills the pick lists and then calls LoadData, which copies the
 * rule's title, quality flags, types, items and affix conditions into the controls. Double-clicks
 * and buttons move entries between the pick lists and three grids, and each change of type
 * selection or search text rebuilds the item list from ItemCodes and ItemTypes. When saving,
 * SaveData turns the controls back into a new ItemRule, button5_Click stores it in Equipable by Id
 * and writes Equipable.json. LoadData and SaveData both depend on the fixed column positions of
 * the grids.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using System.IO;
using Microsoft.VisualBasic;
using DBStat;

namespace GearChange
{
    /// <summary>
    /// The lookup tables below are filled once in the Load handler and then only read. The three
    /// grids hold the rule being edited, and the load and save code finds their cells by column
    /// position, so the column order set in InitializeComponent must not change.
    /// </summary>
    public class 高级拾取小助手 : Form
    {
        /// <summary>
        /// A selectable item category. It holds a display name and the keys of the items that
        /// belong to it.
        /// </summary>
        public class ItemType
        {
            public string Name = "";
            /// <summary>
            /// Holds keys of ItemCodes, which are Items.json property names, not the "code" field.
            /// The filter handlers test membership with Contains on this list.
            /// </summary>
            public List<string> ItemList = new List<string>();
            /// <summary>
            /// Keeps the list passed in, not a copy, so the ItemList.Add calls made later while
            /// Load groups items grow this same list.
            /// </summary>
            public ItemType(string name, List<string> l)
            {
                Name = name;
                ItemList = l;
            }

        }
        /// <summary>
        /// One entry from Items.json, with its display name chosen from Locale when available.
        /// </summary>
        public class Item
        {
            public int ReqStr = 0;
            public int ReqLvl = 0;
            public int MaxSockets = 0;
            /// <summary>
            /// The "code" field of the Items.json entry. It is also the key looked up in Locale,
            /// and it can differ from the dictionary key under which the item is stored.
            /// </summary>
            public string Code = "";
            public string Name = "";
            /// <summary>
            /// The raw "type" string from Items.json. ConvItemType maps it to a category key only
            /// when categories are built.
            /// </summary>
            public string ItemType = "";
            public Item(string code, string name, string itemtype)
            {
                this.Code = code;
                this.Name = name;
                this.ItemType = itemtype;
            }
        }
        /// <summary>
        /// The constructor replaces this with the matching rule object itself. The form only reads
        /// that object, because SaveData builds a separate rule and button5_Click then assigns it
        /// here.
        /// </summary>
        public ItemRule itemRule = new ItemRule();
        /// <summary>
        /// The caller's settings object. button5_Click changes its ItemRules list in place and
        /// writes the whole object to disk.
        /// </summary>
        public AdvancedItemSettings Equipable;
        /// <summary>
        /// Every path is built from the folder of the running executable. The Load handler opens
        /// these files with FileMode.Open, so a missing file throws while the form is loading.
        /// </summary>
        public string PathMod = Application.StartupPath + "\\Modifier.json";
        public string PathItemCode = Application.StartupPath + "\\Items.json";
        public string PathLocale = Application.StartupPath + "\\Locale.json";
        public string PathDefaulAdvItem = Application.StartupPath + "\\AdvancedItemSettings.json";
        /// <summary>
        /// Copied into every rule that SaveData builds. button5_Click matches on it to decide
        /// between replacing a rule and appending one.
        /// </summary>
        public string Id = "";
        /// <summary>
        /// Filled in the order of Modifier.json, with entries of the form "Id:ZhTW". LoadData finds
        /// an entry by position, using the modifier id minus one.
        /// </summary>
        public List<string> Modifiers = new List<string>();
        /// <summary>
        /// Keyed by the Items.json property name. Pick-list entries and dataGridView4 rows carry
        /// this key after the colon, and a rule stores it in ItemCodes.
        /// </summary>
        public Dictionary<string, Item> ItemCodes = new Dictionary<string, Item>();
        public Dictionary<string, string> Locale = new Dictionary<string, string>();
        /// <summary>
        /// Keyed by the output of ConvItemType. Each value holds the display name from
        /// ItemTypeLocale and the ItemCodes keys of the items in that category.
        /// </summary>
        public Dictionary<string, ItemType> ItemTypes = new Dictionary<string, ItemType>();
        /// <summary>
        /// Maps type codes from the "type" field of Items.json to display names. Only codes listed
        /// here, plus any type containing "gem", become selectable categories.
        /// </summary>
        public Dictionary<string, string> ItemTypeLocale = new Dictionary<string, string>()
        {
            {"axe", "斧" },
            {"wand", "手杖" },
            {"club", "棍棒" },
            {"scep", "权杖" },
            {"mace", "钉锤" },
            {"hamm", "锤子" },
            {"swor", "剑" },
            {"knif", "匕首" },
            {"tkni", "飞刀" },
            {"taxe", "飞斧" },
            {"jave", "标枪" },
            {"spea", "长矛" },
            {"pole", "长柄武器" },
            {"staf", "法杖" },
            {"bow", "弓" },
            {"xbow", "弩" },
            {"tpot", "投掷药水" },
            {"h2h", "刺客专用爪" },
            {"orb", "法师专用法球" },
            {"abow", "亚马逊专用弓" },
            {"aspe", "亚马逊专用矛" },
            {"ajav", "亚马逊专用标枪" },
            {"helm", "头盔" },
            {"tors", "盔甲" },
            {"shie", "盾牌" },
            {"glov", "手套" },
            {"boot", "鞋" },
            {"belt", "腰带" },
            {"pelt", "德鲁伊专用头" },
            {"phlm", "野蛮人专用头" },
            {"ashd", "圣骑士专用盾" },
            {"head", "死灵专用副手" },
            {"circ", "头环" },
            {"amul", "项链" },
            {"ring", "戒指" },
            {"gem", "普通宝石" },
            {"scha", "小型咒符" },
            {"mcha", "大型咒符" },
            {"lcha", "特大咒符" },
            {"rune", "符文" },
            {"jewl", "珠宝"},
        };
        public Dictionary<string, ItemType> SelectedTypes = new Dictionary<string, ItemType>();
        public Dictionary<string, Item> SelectedItems = new Dictionary<string, Item>();
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// A hidden master copy of every modifier entry. button1_Click filters from it into
        /// listBox2, so a search never loses entries.
        /// </summary>
        private ListBox listBox1;
        private TextBox textBox1;
        private Button button1;
        private ListBox listBox2;
        /// <summary>
        /// Column layout: 0 is the affix label, 1 is the "exists" checkbox, 2 and 3 are the first
        /// operator and value, 4 and 5 the second, 6 and 7 the third, and 8 is the hidden Mod
        /// column holding the numeric modifier id.
        /// </summary>
        private DataGridView dataGridView1;
        private Label label1;
        private Label label3;
        private TextBox TitleTextBox;
        private Label label6;
        /// <summary>
        /// Category pick list with "Name:code" entries. A category moves out of this list into
        /// dataGridView3 and comes back when its grid row is removed.
        /// </summary>
        private ListBox listBox4;
        private Button button3;
        private TextBox textBox4;
        /// <summary>
        /// Item pick list with "Name:key" entries. It is rebuilt from ItemCodes whenever the type
        /// selection or the item search changes.
        /// </summary>
        private ListBox listBox5;
        private Button button4;
        private TextBox textBox5;
        private Label label7;
        private Label label8;
        /// <summary>
        /// Column 0 is the category name and column 1 is its ItemTypes key. The filters and
        /// SaveData read column 1.
        /// </summary>
        private DataGridView dataGridView3;
        private DataGridViewTextBoxColumn name;
        private DataGridViewTextBoxColumn code;
        /// <summary>
        /// Column 0 is the item name and column 1 is its ItemCodes key. SaveData stores column 1 in
        /// the rule's ItemCodes.
        /// </summary>
        private DataGridView dataGridView4;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
        /// <summary>
        /// These eight boxes map one to one to ItemQuality flags, in the same order in LoadData and
        /// SaveData.
        /// </summary>
        private CheckBox 劣质;
        private CheckBox 普通;
        private CheckBox 超强;
        private CheckBox 魔法;
        private CheckBox 套装;
        private CheckBox 黄色;
        private CheckBox 暗金;
        private CheckBox 手工;
        private Label label9;
        private Label label10;
        private DataGridViewTextBoxColumn 词缀;
        private DataGridViewCheckBoxColumn ispresent;
        private DataGridViewComboBoxColumn condition1;
        private DataGridViewTextBoxColumn v1;
        private DataGridViewComboBoxColumn condition2;
        private DataGridViewTextBoxColumn v2;
        private DataGridViewComboBoxColumn condition3;
        private DataGridViewTextBoxColumn v3;
        private Button button5;
        private DataGridViewTextBoxColumn Mod;
        private Button addMod;
        private Button removeMod;


        /// <summary>
        /// Edits the rule in equipable whose Id matches id. If none matches, a new empty rule is
        /// kept; if several match, the last one wins. The form's controls are filled later, in
        /// Load.
        /// </summary>
        public 高级拾取小助手(AdvancedItemSettings equipable, string id)
        {
            // Only references are stored here. No file is read until the Load handler runs, so a
            // form that is built but never shown touches no JSON file.
            this.Equipable = equipable;
            this.Id = id;
            foreach (var item in equipable.ItemRules)
            {
                if (item.Id == id)
                {
                    itemRule = item;
                }
            }
            // Runs after the search loop, which uses no controls. The controls only get data in
            // LoadData, once the Load handler has filled the lookup tables.
            InitializeComponent();
        }
        /// <summary>
        /// Fills the form from itemRule. It must run after 高级拾取小助手_Load has filled ItemTypes,
        /// ItemCodes, Modifiers and the pick lists, because it indexes those collections and
        /// removes entries from the lists.
        /// </summary>
        private void LoadData()
        {
            TitleTextBox.Text = itemRule.Title;

            // Boxes are only ticked here, never cleared, so they rely on starting unticked. The
            // form's own label states that leaving every box unticked means any quality.
            if (itemRule.ItemQualities.HasFlag(ItemQuality.INFERIOR))
            {
                劣质.Checked = true;
            }
            if (itemRule.ItemQualities.HasFlag(ItemQuality.NORMAL))
            {
                普通.Checked = true;
            }
            if (itemRule.ItemQualities.HasFlag(ItemQuality.SUPERIOR))
            {
                超强.Checked = true;
            }
            if (itemRule.ItemQualities.HasFlag(ItemQuality.MAGIC))
            {
                魔法.Checked = true;
            }
            if (itemRule.ItemQualities.HasFlag(ItemQuality.SET))
            {
                套装.Checked = true;
            }
            if (itemRule.ItemQualities.HasFlag(ItemQuality.RARE))
            {
                黄色.Checked = true;
            }
            if (itemRule.ItemQualities.HasFlag(ItemQuality.UNIQUE))
            {
                暗金.Checked = true;
            }
            if (itemRule.ItemQualities.HasFlag(ItemQuality.CRAFT))
            {
                手工.Checked = true;
            }
            // Clearing first means a second LoadData call, as made after saving, rebuilds the
            // grids rather than adding duplicate rows.
            dataGridView1.Rows.Clear();
            dataGridView3.Rows.Clear();
            dataGridView4.Rows.Clear();
            foreach (var type in itemRule.ItemTypes)
            {
                 // A type code in the rule that is not a key of ItemTypes throws
                 // KeyNotFoundException. The keys come only from Items.json types accepted by
                 // ConvItemType.
                 dataGridView3.Rows.Add(new object[] { ItemTypes[type].Name ,type});
                // Entries already in the rule are removed from the pick list so they cannot be
                // chosen twice. The break is required because removing from Items while
                // enumerating it would throw on the next step.
                foreach (var item in listBox4.Items)
                {
                    if (item.ToString() == ItemTypes[type].Name + ":" + type)
                    {
                        listBox4.Items.Remove(item);
                        break;
                    }
                }
            }
            // The same lookup and pick-list removal as for types, using ItemCodes keys. A key
            // missing from Items.json throws KeyNotFoundException in the same way.
            foreach (var item in itemRule.ItemCodes)
            {
                dataGridView4.Rows.Add(new object[] { ItemCodes[item].Name, item});
                foreach(var item1 in listBox5.Items)
                {
                    if(item1.ToString() == ItemCodes[item].Name + ":" + item)
                    {
                        listBox5.Items.Remove(item1);
                        break;
                    }
                }
            }
            // Each stat rule becomes one grid row, in list order, so SaveData writes the rules
            // back in the same order.
            foreach (var rule in itemRule.ReqStatRules)
            {
                // RowCount - 1 is the new row only because AllowUserToAddRows is false. Otherwise
                // the empty placeholder row would be last, and the values would land in it.
                dataGridView1.Rows.Add();
                // The numeric id goes into the hidden column. SaveData reads it back from column
                // 8, which is this same Mod column.
                dataGridView1.Rows[dataGridView1.RowCount - 1].Cells["Mod"].Value = rule.Modifier;
                // This assumes modifier id n sits at index n - 1 of Modifiers, which is filled in
                // file order from Modifier.json. Ids must therefore start at 1 with no gaps;
                // otherwise the wrong label is shown or the index is out of range.
                dataGridView1.Rows[dataGridView1.RowCount - 1].Cells[0].Value = Modifiers[rule.Modifier - 1];

                // Only the first StatItem carries presence. IsNotPresent clears the checkbox and
                // leaves every condition blank. IsPresent ticks it and, through the default
                // branch, leaves condition 1 blank, which SaveData turns back into IsPresent.
                if (rule.StatItems[0].Operator == Operator.IsNotPresent)
                {
                    // The conditions stay blank, so SaveData finds column 2 null and writes
                    // IsNotPresent with value -1 again, which keeps the round trip stable.
                    dataGridView1.Rows[dataGridView1.RowCount - 1].Cells[1].Value = false;
                }
                else
                {
                    dataGridView1.Rows[dataGridView1.RowCount - 1].Cells[1].Value = true;
                    switch (rule.StatItems[0].Operator)
                    {
                        case Operator.Equal:
                            dataGridView1.Rows[dataGridView1.RowCount - 1].Cells[2].Value = "=";
                            // A number goes into a text column. SaveData turns it back with
                            // ToString and Convert.ToInt32, so any integer survives the round
                            // trip.
                            dataGridView1.Rows[dataGridView1.RowCount - 1].Cells[3].Value = rule.StatItems[0].Value;
                            break;
                        case Operator.MoreThan:
                            dataGridView1.Rows[dataGridView1.RowCount - 1].Cells[2].Value = ">";
                            dataGridView1.Rows[dataGridView1.RowCount - 1].Cells[3].Value = rule.StatItems[0].Value;
                            break;
                        case Operator.LessThan:
                            dataGridView1.Rows[dataGridView1.RowCount - 1].Cells[2].Value = "<";
                            dataGridView1.Rows[dataGridView1.RowCount - 1].Cells[3].Value = rule.StatItems[0].Value;
                            break;
                        default:
                            break;
                    }
                }

                // StatItems[1] always goes to columns 4/5 and StatItems[2] to columns 6/7. Any
                // StatItems beyond the third are not shown.
                if (rule.StatItems.Count >= 2)
                {
                    // An operator other than =, > or < leaves cells 4 and 5 blank. SaveData then
                    // skips the condition, so it is dropped on the next save.
                    switch (rule.StatItems[1].Operator)
                    {
                        case Operator.Equal:
                            dataGridView1.Rows[dataGridView1.RowCount - 1].Cells[4].Value = "=";
                            dataGridView1.Rows[dataGridView1.RowCount - 1].Cells[5].Value = rule.StatItems[1].Value;
                            break;
                        case Operator.MoreThan:
                            dataGridView1.Rows[dataGridView1.RowCount - 1].Cells[4].Value = ">";
                            dataGridView1.Rows[dataGridView1.RowCount - 1].Cells[5].Value = rule.StatItems[1].Value;
                            break;
                        case Operator.LessThan:
                            dataGridView1.Rows[dataGridView1.RowCount - 1].Cells[4].Value = "<";
                            dataGridView1.Rows[dataGridView1.RowCount - 1].Cells[5].Value = rule.StatItems[1].Value;
                            break;
                        default:
                            break;
                    }
                }

                // Columns 6 and 7 are filled only when there are exactly three items. A rule with
                // four or more shows just its first two conditions.
                if (rule.StatItems.Count == 3)
                {
                    switch (rule.StatItems[2].Operator)
                    {
                        case Operator.Equal:
                            dataGridView1.Rows[dataGridView1.RowCount - 1].Cells[6].Value = "=";
                            dataGridView1.Rows[dataGridView1.RowCount - 1].Cells[7].Value = rule.StatItems[2].Value;
                            break;
                        case Operator.MoreThan:
                            dataGridView1.Rows[dataGridView1.RowCount - 1].Cells[6].Value = ">";
                            dataGridView1.Rows[dataGridView1.RowCount - 1].Cells[7].Value = rule.StatItems[2].Value;
                            break;
                        case Operator.LessThan:
                            dataGridView1.Rows[dataGridView1.RowCount - 1].Cells[6].Value = "<";
                            dataGridView1.Rows[dataGridView1.RowCount - 1].Cells[7].Value = rule.StatItems[2].Value;
                            break;
                        default:
                            break;
                    }
                }
            }

        }


        /// <summary>
        /// Builds a new rule from the current state of the form. The caller's rule is left
        /// untouched until the caller stores the result. The Id is copied from the form, so saving
        /// replaces the existing entry rather than adding a new one.
        /// </summary>
        private ItemRule SaveData()
        {
            // Keys are read in grid row order. Rows added by splitting "Name:key" always have
            // column 1 set, so ToString has a value to work on.
            List<string> itemCodes = new List<string>();
            for (int i = 0; i < dataGridView4.Rows.Count; i++)
            {
                itemCodes.Add(dataGridView4.Rows[i].Cells[1].Value.ToString());
            }
            List<string> itemTypes = new List<string>();
            for (int i = 0; i < dataGridView3.Rows.Count; i++)
            {
                itemTypes.Add(dataGridView3.Rows[i].Cells[1].Value.ToString());
            }
            // The literal 0 converts to any enum, so each unticked box adds no flag. For example,
            // ticking 魔法 and 暗金 gives MAGIC | UNIQUE, and ticking none gives 0.
            ItemRule itemRule = new ItemRule() { Id = Id, Title = TitleTextBox.Text,
                ItemCodes = itemCodes,
                ItemTypes = itemTypes,
                ItemQualities = (劣质.Checked ? ItemQuality.INFERIOR : 0) | (普通.Checked ? ItemQuality.NORMAL : 0) |
                                (超强.Checked ? ItemQuality.SUPERIOR : 0) | (魔法.Checked ? ItemQuality.MAGIC : 0) |
                                (套装.Checked ? ItemQuality.SET : 0) | (黄色.Checked ? ItemQuality.RARE : 0) |
                                (暗金.Checked ? ItemQuality.UNIQUE : 0) | (手工.Checked ? ItemQuality.CRAFT : 0)
            };

            // Declared outside the loop but assigned again at the top of each pass, so no StatRule
            // or StatItem is shared between grid rows.
            StatRule statRule = new StatRule();
            StatRule.StatItem statItem = new StatRule.StatItem();
            for (int i = 0; i < dataGridView1.Rows.Count; i++)
            {

                // The Console lines in this method only trace the conversion; the rule that is
                // built does not depend on them.
                Console.WriteLine("iteration...." + i);
                statRule = new StatRule();
                statItem = new StatRule.StatItem();
                // Column 8 is the hidden Mod column that holds the numeric modifier id.
                // Convert.ToInt32 throws if it is empty or not a number.
                statRule.Modifier = Convert.ToInt32(dataGridView1.Rows[i].Cells[8].Value.ToString());
                // An empty first condition, whether null or "", means the rule only tests whether
                // the affix exists. The checkbox in column 1 then chooses IsPresent or
                // IsNotPresent, and the value is stored as -1. Column 1 must hold a value, because
                // ToString is called on it.
                if (dataGridView1.Rows[i].Cells[2].Value == null)
                {
                    // The 0 is overwritten with -1 in both branches, so an item that only tests
                    // presence always carries -1.
                    statItem.Value = 0;
                    // Boolean.ToString gives "True" or "False", so this compares the checkbox
                    // value without a cast. Both the rows added by listBox2 and those filled by
                    // LoadData hold a bool here.
                    if(dataGridView1.Rows[i].Cells[1].Value.ToString() == "True")
                    {
                        statItem.Operator = Operator.IsPresent;
                        statItem.Value = -1;

                    }
                    else
                    {
                        statItem.Operator = Operator.IsNotPresent;
                        statItem.Value = -1;

                    }
                    statRule.StatItems.Add(statItem);
                }
                else if(dataGridView1.Rows[i].Cells[2].Value.ToString() == "")
                {
                    // Reached when a combo cell was cleared to an empty string rather than left
                    // null. It is handled exactly like the null case.
                    statItem.Value = 0;
                    if (dataGridView1.Rows[i].Cells[1].Value.ToString() == "True")
                    {
                        statItem.Operator = Operator.IsPresent;
                        statItem.Value = -1;

                    }
                    else
                    {
                        statItem.Operator = Operator.IsNotPresent;
                        statItem.Value = -1;
                    }
                    statRule.StatItems.Add(statItem);

                }
                else
                {
                    Console.WriteLine("no presents" + i);

                    // Once a first operator is chosen, v1 must hold an integer or Convert.ToInt32
                    // throws. Text in column 2 other than "=", ">" or "<" leaves the operator at
                    // its default.
                    statItem.Value = Convert.ToInt32(dataGridView1.Rows[i].Cells[3].Value.ToString());
                    System.Console.WriteLine(statItem.Value + " " + dataGridView1.Rows[i].Cells[2].Value.ToString());
                    // These are separate ifs, but the text can equal at most one of the three
                    // symbols, so at most one operator is set.
                    if (dataGridView1.Rows[i].Cells[2].Value.ToString() == "=")
                    {
                        statItem.Operator = Operator.Equal;
                    }
                    if (dataGridView1.Rows[i].Cells[2].Value.ToString() == ">")
                    {
                        statItem.Operator = Operator.MoreThan;
                    }
                    if (dataGridView1.Rows[i].Cells[2].Value.ToString() == "<")
                    {
                        statItem.Operator = Operator.LessThan;
                    }
                    // Every branch above adds a first item, so each StatRule has at least one
                    // StatItem. LoadData reads StatItems[0] without checking the count and relies
                    // on this.
                    statRule.StatItems.Add(statItem);
                }

                Console.WriteLine("here?? " + i);

                Console.WriteLine(JsonConvert.SerializeObject(statItem));
                // The second and third conditions are added only when their value cell has text.
                // In that case the matching operator cell must also be set, because ToString is
                // called on it.
                if (dataGridView1.Rows[i].Cells[5].Value != null 
                    && dataGridView1.Rows[i].Cells[5].Value.ToString() != "")
                {
                    Console.WriteLine(2);
                    Console.WriteLine("\"" + dataGridView1.Rows[i].Cells[5].Value.ToString() + "\"");

                    // A new object is needed here. Changing statItem in place would alter the
                    // first condition, which is already in the list.
                    statItem = new StatRule.StatItem();
                    // For example, v2 "10" with ">" in column 4 adds an item with operator
                    // MoreThan and value 10.
                    statItem.Value = Convert.ToInt32(dataGridView1.Rows[i].Cells[5].Value.ToString());
                    if (dataGridView1.Rows[i].Cells[4].Value.ToString() == "=")
                    {
                        statItem.Operator = Operator.Equal;
                    }
                    if (dataGridView1.Rows[i].Cells[4].Value.ToString() == ">")
                    {
                        statItem.Operator = Operator.MoreThan;
                    }
                    if (dataGridView1.Rows[i].Cells[4].Value.ToString() == "<")
                    {
                        statItem.Operator = Operator.LessThan;
                    }
                    statRule.StatItems.Add(statItem);

                }

                // This check does not depend on the second condition. If v2 is blank but v3 is
                // filled, v3 becomes the second StatItem, and LoadData will then show it in
                // columns 4 and 5.
                if (dataGridView1.Rows[i].Cells[7].Value != null
                    && dataGridView1.Rows[i].Cells[7].Value.ToString() != "")
                {
                    Console.WriteLine(3);
                    // A fresh object again, for the same reason as for the second condition.
                    statItem = new StatRule.StatItem();
                    statItem.Value = Convert.ToInt32(dataGridView1.Rows[i].Cells[7].Value.ToString());
                    if (dataGridView1.Rows[i].Cells[6].Value.ToString() == "=")
                    {
                        statItem.Operator = Operator.Equal;
                    }
                    if (dataGridView1.Rows[i].Cells[6].Value.ToString() == ">")
                    {
                        statItem.Operator = Operator.MoreThan;
                    }
                    if (dataGridView1.Rows[i].Cells[6].Value.ToString() == "<")
                    {
                        statItem.Operator = Operator.LessThan;
                    }
                    statRule.StatItems.Add(statItem);


                }
                Console.WriteLine("s= " + JsonConvert.SerializeObject(statItem));
                Console.WriteLine("sr= " + JsonConvert.SerializeObject(statRule));

                // Each grid row becomes exactly one StatRule with one to three StatItems, in
                // column order. LoadData relies on this order when it reads them back.
                itemRule.ReqStatRules.Add(statRule);
                Console.WriteLine(JsonConvert.SerializeObject(itemRule));
            }
            Console.WriteLine("statrules completed...");

            // Serialized only for the console comparison below; the method returns the object, not
            // this text.
            string json = JsonConvert.SerializeObject(itemRule, Formatting.Indented);

            // Here this.itemRule is still the rule as it was before editing. The local itemRule
            // above shadows it, and the field is only reassigned after this method returns.
            Console.WriteLine("input: \n" + JsonConvert.SerializeObject(this.itemRule, Formatting.Indented));

            Console.WriteLine("-------------------------------------------------------------------------");
            Console.WriteLine("output: \n" + json);

            // Returns the local rule. button5_Click assigns it to the field and to Equipable.
            return itemRule;
        }

        /// <summary>
        /// Attached to CellDoubleClick in the Load handler but empty, so double-clicking a
        /// condition row does nothing.
        /// </summary>
        private void dataGridView1_DoubleClick(object sender, DataGridViewCellEventArgs e)
        {
        }
        /// <summary>
        /// Removes a selected type and rebuilds both pick lists, so the item list again reflects
        /// only the types that remain selected.
        /// </summary>
        private void dataGridView3_DoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A header double-click reports RowIndex -1, and RemoveAt(-1) would throw
            // ArgumentOutOfRangeException.
            if (e.RowIndex < 0)
            {
                return;
            }
            // The row is removed before listBox4 is rebuilt, so the removed category shows up in
            // the list again.
            dataGridView3.Rows.RemoveAt(e.RowIndex);
            // Refilled with every category whatever the text in textBox4, and then trimmed by the
            // loop below.
            listBox4.Items.Clear();
            foreach (var type in ItemTypes)
            {
                listBox4.Items.Add(type.Value.Name + ":" + type.Key);
            }
            for (int i = 0; i < dataGridView3.RowCount; i++)
            {
                foreach (var item in listBox4.Items)
                {
                    if (item.ToString() == dataGridView3.Rows[i].Cells[0].Value?.ToString()
                        + ":" + dataGridView3.Rows[i].Cells[1].Value?.ToString())
                    {
                        listBox4.Items.Remove(item);
                        break;
                    }
                }
            }

            Console.WriteLine("selected itemtypes=" + dataGridView3.Rows.Count);

            // The | operator evaluates both sides. TextBox.Text returns an empty string rather
            // than null, so this is in effect an empty-text check.
            if (textBox5.Text == null | textBox5.Text == "")
            {
                listBox5.Items.Clear();

                // The same rebuild as in listBox4_MouseDoubleClick, so the item list matches the
                // remaining selected types.
                foreach (var item in ItemCodes)
                {
                    Console.WriteLine("selected itemtypes=" + dataGridView3.Rows.Count);
                    if (dataGridView3.Rows.Count == 0)
                    {
                        listBox5.Items.Add(item.Value.Name + ":" + item.Key);
                        Console.WriteLine(item.Value.Name + ":" + item.Key);
                        continue;
                    }
                    else
                    {
                        // Load files each item under one converted type only, so an item key sits
                        // in at most one ItemList. An item is therefore added at most once, unless
                        // the same category sits twice in the grid.
                        for (int i = 0; i < dataGridView3.Rows.Count; i++)
                        {
                            // Column 1 holds codes taken from listBox4 entries, which are built
                            // from ItemTypes keys, so this lookup finds a match.
                            string v = dataGridView3.Rows[i].Cells[1].Value.ToString();
                            if (ItemTypes[v].ItemList.Contains(item.Key))
                            {
                                listBox5.Items.Add(item.Value.Name + ":" + item.Key);
                            }
                            else
                            {
                                continue;
                            }
                        }
                    }
                }
            }
            else
            {

                listBox5.Items.Clear();
                // The same simplified-to-traditional conversion as in the other item filters.
                // Locale id 0 selects the default locale.
                string s = Strings.StrConv(textBox5.Text, VbStrConv.TraditionalChinese, 0);
                foreach (var item in ItemCodes)
                {
                    Console.WriteLine("selected itemtypes=" + dataGridView3.Rows.Count);
                    if (dataGridView3.Rows.Count == 0)
                    {
                        if (item.Value.Name.Contains(s))
                        {
                            listBox5.Items.Add(item.Value.Name + ":" + item.Key);
                            Console.WriteLine(item.Value.Name + ":" + item.Key);
                        }
                        continue;
                    }
                    else
                    {
                        for (int i = 0; i < dataGridView3.Rows.Count; i++)
                        {
                            string v = dataGridView3.Rows[i].Cells[1].Value.ToString();
                            if (ItemTypes[v].ItemList.Contains(item.Key))
                            {
                                if (item.Value.Name.Contains(s))
                                {
                                    listBox5.Items.Add(item.Value.Name + ":" + item.Key);
                                }
                            }
                            else
                            {
                                continue;
                            }
                        }
                    }
                }
            }
            // Removes items already in dataGridView4 from the rebuilt list, so they cannot be
            // picked twice.
            RemovePicked(listBox5, dataGridView4);
        }
        /// <summary>
        /// Removes a selected item and refills listBox5 with every item from ItemCodes.
        /// </summary>
        private void dataGridView4_DoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
            {
                return;
            }
            dataGridView4.Rows.RemoveAt(e.RowIndex);
            listBox5.Items.Clear();
            foreach (var type in ItemCodes)
            {
                listBox5.Items.Add(type.Value.Name + ":" + type.Key);
            }
            // Each remaining row is rebuilt as "name:key", the same format as the list entries,
            // and its first match is removed. The break avoids enumerating a list that has just
            // changed.
            for (int i = 0; i < dataGridView4.RowCount; i++)
            {
                foreach (var item in listBox5.Items)
                {
                    if (item.ToString() == dataGridView4.Rows[i].Cells[0].Value?.ToString()
                        + ":" + dataGridView4.Rows[i].Cells[1].Value?.ToString())
                    {
                        listBox5.Items.Remove(item);
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Takes the entries already picked into the grid out of a rebuilt pick list, so they
        /// cannot be picked twice.
        /// </summary>
        private void RemovePicked(ListBox listBox, DataGridView grid)
        {
            // Used by the filters after a list is rebuilt from the full tables.
            foreach (DataGridViewRow row in grid.Rows)
            {
                // ListBox.Items.Remove finds the entry by Equals, so a new string with the same
                // characters matches, and a missing entry is ignored. For example, a row
                // "剑","swor" removes "剑:swor".
                listBox.Items.Remove(row.Cells[0].Value + ":" + row.Cells[1].Value);
            }
        }
        /// <summary>
        /// Load order matters. Locale is read before Items.json because item names are looked up in
        /// it. ItemTypes is built from ItemCodes before the lists are filled, and LoadData runs
        /// last.
        /// </summary>
        private void 高级拾取小助手_Load(object sender, EventArgs e)
        {

            // Attached here rather than in InitializeComponent. Load fires once per form instance,
            // so each handler is attached once.
            dataGridView1.CellDoubleClick += new DataGridViewCellEventHandler(dataGridView1_DoubleClick);
            dataGridView3.CellDoubleClick += new DataGridViewCellEventHandler(dataGridView3_DoubleClick);
            dataGridView4.CellDoubleClick += new DataGridViewCellEventHandler(dataGridView4_DoubleClick);
            // StreamReader with Encoding.Default decodes a file that has no byte order mark using
            // the system ANSI code page. FileShare.ReadWrite lets the file be read while another
            // process has it open.
            FileStream fileStream = new FileStream(PathMod, FileMode.Open, System.IO.FileAccess.Read, FileShare.ReadWrite);
            StreamReader sr = new StreamReader(fileStream, Encoding.Default);

            // The file must hold a top-level array whose elements have "Id" and "ZhTW". If either
            // is missing, ToString is called on null and throws.
            JArray modifiers = JArray.Parse(sr.ReadToEnd());
            foreach (JToken modifier in modifiers)
            {

                // Entries have the form "Id:ZhTW". listBox2_MouseDoubleClick takes the id back by
                // splitting on the first ':'.
                Modifiers.Add(modifier["Id"].ToString() + ":" + modifier["ZhTW"].ToString());
                // listBox1 and listBox2 start with the same entries. button1_Click later copies or
                // filters listBox1 into listBox2.
                listBox1.Items.Add(modifier["Id"].ToString() + ":" + modifier["ZhTW"].ToString());
                listBox2.Items.Add(modifier["Id"].ToString() + ":" + modifier["ZhTW"].ToString());
            }
            listBox2.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listBox2_MouseDoubleClick);
            listBox4.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listBox4_MouseDoubleClick);
            listBox5.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listBox5_MouseDoubleClick);


            // Closing the reader also closes the FileStream beneath it.
            sr.Close();

            FileStream fileStreamLocale = new FileStream(PathLocale, FileMode.Open, System.IO.FileAccess.Read, FileShare.ReadWrite);
            sr = new StreamReader(fileStreamLocale, Encoding.Default);

            // Locale.json must be a single object mapping item codes to names. ToString on a
            // string token gives the plain text without quotes.
            JObject jObject = JObject.Parse(sr.ReadToEnd());
            foreach (KeyValuePair<string, JToken> keyValuePair in jObject)
            {
                Locale.Add(keyValuePair.Key, keyValuePair.Value.ToString());
            }
            fileStreamLocale.Close();
            sr.Close();

            fileStream = new FileStream(PathItemCode, FileMode.Open, System.IO.FileAccess.Read, FileShare.ReadWrite);
            sr = new StreamReader(fileStream, Encoding.Default);

            // Each property must be an object with "code", "name" and "type"; a missing field
            // throws when ToString is called on it.
            JObject items = JObject.Parse(sr.ReadToEnd());
            sr.Close();
            foreach (KeyValuePair<string, JToken> entry in items)
            {
                // The localized name is used when Locale has the item's code; otherwise the name
                // field from Items.json is used. Items are keyed by the JSON property name, not by
                // code.
                if (Locale.ContainsKey(entry.Value["code"].ToString()))
                {
                    // For example, an entry whose code is a key of Locale is named by Locale's
                    // text, and the Items.json name is ignored.
                    ItemCodes.Add(entry.Key, new Item(entry.Value["code"].ToString(), Locale[entry.Value["code"].ToString()], entry.Value["type"].ToString()));
                }
                else
                {
                    ItemCodes.Add(entry.Key, new Item(entry.Value["code"].ToString(), entry.Value["name"].ToString(), entry.Value["type"].ToString()));
                }
            }
            // Categories are built in dictionary order. The first item of a type creates its
            // entry, and each later item is appended to its list.
            foreach (KeyValuePair<string, Item> item in ItemCodes)
            {
                // Types that ConvItemType maps to "" get no category. Their items still appear in
                // listBox5.
                string type = ConvItemType(item.Value.ItemType);
                if (type != "")
                {
                    if (!ItemTypes.ContainsKey(type))
                    {
                        List<string> l = new List<string>();
                        l.Add(item.Key);
                        // This lookup cannot miss, because ConvItemType returns either "gem",
                        // which is a key, or a type it has already checked to be a key.
                        ItemType itemType = new ItemType(ItemTypeLocale[type], l);
                        ItemTypes.Add(type, itemType);
                    }
                    else
                    {
                        ItemTypes[type].ItemList.Add(item.Key);
                    }

                }


            }
            // Each category is listed as "Name:code", for example "弓:bow". The selection and
            // removal code splits on ':' and rebuilds this format.
            foreach (KeyValuePair<string, ItemType> itemType in ItemTypes)
            {
                listBox4.Items.Add(itemType.Value.Name + ":" + itemType.Key);
            }
            // Every item is listed at first, because no category is selected yet.
            foreach (KeyValuePair<string, Item> item in ItemCodes)
            {
                listBox5.Items.Add(item.Value.Name + ":" + item.Key);
            }

            // This must come last, because LoadData indexes ItemTypes, ItemCodes and Modifiers and
            // removes entries from listBox4 and listBox5.
            LoadData();
        }

        private void button1_Click(object sender, EventArgs e)
        {


            // An empty search copies every entry from the hidden listBox1, which restores the full
            // modifier list.
            if (textBox1.Text == null | textBox1.Text == "")
            {
                listBox2.Items.Clear();
                foreach (var item in listBox1.Items)
                {
                    listBox2.Items.Add(item.ToString());
                }
                return;
            }
            listBox2.Items.Clear();
            foreach (var item in listBox1.Items)
            {
                // Converted so that simplified input can match the traditional ZhTW text. It is
                // recomputed for each entry, but the result never changes.
                string s = Strings.StrConv(textBox1.Text, VbStrConv.TraditionalChinese, 0);
                // The entries are the strings added in Load, so the cast always succeeds. Contains
                // does an ordinal substring match.
                if ((item as string).Contains(s))
                {
                    listBox2.Items.Add(item);
                }
            }


            return;
        }


        private void dataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }



        /// <summary>
        /// Adds a condition row with the affix label and "exists" ticked. The modifier id is stored
        /// separately in the hidden column 8. For example, "12:..." stores "12".
        /// </summary>
        private void listBox2_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {

            // SelectedIndex is -1 when nothing is selected. The handler reads no field of the
            // event arguments, so addMod_Click can pass null.
            int i = listBox2.SelectedIndex;
            if (i < 0)
            {
                return;
            }
            // Only columns 0 and 1 get values and the condition cells stay null, so saving the row
            // unchanged writes one IsPresent item with value -1.
            dataGridView1.Rows.Add(new object[] { listBox2.Items[i].ToString(), true });
            dataGridView1.Rows[dataGridView1.RowCount - 1].Cells[8].Value = listBox2.Items[i].ToString().Split(':')[0];
        }

        private void listBox4_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {

            int i = listBox4.SelectedIndex;
            if (i < 0)
            {
                return;
            }
            // A "Name:code" entry splits into the two grid columns. This relies on the name
            // holding no ':'.
            dataGridView3.Rows.Add(listBox4.Items[i].ToString().Split(':'));
            // Removed so that the same category cannot be added twice. dataGridView3_DoubleClick
            // puts it back.
            listBox4.Items.RemoveAt(i);


            Console.WriteLine("selected itemtypes=" + dataGridView3.Rows.Count);
            // The item list is rebuilt for the new set of types. With no type selected every item
            // is listed; otherwise an item is added once for each selected type whose ItemList
            // contains its key.
            if (textBox5.Text == null | textBox5.Text == "")
            {
                listBox5.Items.Clear();

                foreach (var item in ItemCodes)
                {
                    Console.WriteLine("selected itemtypes=" + dataGridView3.Rows.Count);
                    if (dataGridView3.Rows.Count == 0)
                    {
                        listBox5.Items.Add(item.Value.Name + ":" + item.Key);
                        Console.WriteLine(item.Value.Name + ":" + item.Key);
                        continue;
                    }
                    else
                    {
                        // Each selected type is tested in turn, and the item is added when that
                        // type's ItemList holds its key.
                        for (int j = 0; j < dataGridView3.Rows.Count; j++)
                        {
                            string v = dataGridView3.Rows[j].Cells[1].Value.ToString();
                            if (ItemTypes[v].ItemList.Contains(item.Key))
                            {
                                listBox5.Items.Add(item.Value.Name + ":" + item.Key);
                            }
                            else
                            {
                                continue;
                            }
                        }
                    }
                }
            }
            else
            {

                listBox5.Items.Clear();
                // The search text is converted to traditional characters before matching, so input
                // in simplified characters can match names stored in traditional form.
                string s = Strings.StrConv(textBox5.Text, VbStrConv.TraditionalChinese, 0);
                foreach (var item in ItemCodes)
                {
                    Console.WriteLine("selected itemtypes=" + dataGridView3.Rows.Count);
                    if (dataGridView3.Rows.Count == 0)
                    {
                        if (item.Value.Name.Contains(s))
                        {
                            listBox5.Items.Add(item.Value.Name + ":" + item.Key);
                            Console.WriteLine(item.Value.Name + ":" + item.Key);
                        }
                        continue;
                    }
                    else
                    {
                        for (int j = 0; j < dataGridView3.Rows.Count; j++)
                        {
                            string v = dataGridView3.Rows[j].Cells[1].Value.ToString();
                            // Both tests must hold: the item belongs to the type, and its name
                            // contains the converted search text.
                            if (ItemTypes[v].ItemList.Contains(item.Key) && item.Value.Name.Contains(s))
                            {
                                listBox5.Items.Add(item.Value.Name + ":" + item.Key);
                            }

                        }
                    }
                }
            }
            // Items already in dataGridView4 are taken out of the new list.
            RemovePicked(listBox5, dataGridView4);
        }
        /// <summary>
        /// Moves the chosen item into the grid and removes it from the list so it cannot be added
        /// twice.
        /// </summary>
        private void listBox5_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            int i = listBox5.SelectedIndex;
            if (i < 0)
            {
                return;
            }
            // Splits "Name:key" into the two grid columns, which relies on the name holding no
            // ':'.
            dataGridView4.Rows.Add(listBox5.Items[i].ToString().Split(':'));
            listBox5.Items.RemoveAt(i);
        }

        private void button3_Click_1(object sender, EventArgs e)
        {


            // The type search does not convert the text, because type names come from
            // ItemTypeLocale, which holds simplified characters.
            if ((textBox4.Text == null) | (textBox4.Text == ""))
            {
                listBox4.Items.Clear();
                foreach (KeyValuePair<string, ItemType> itemType in ItemTypes)
                {
                    listBox4.Items.Add(itemType.Value.Name + ":" + itemType.Key);
                }
                // Categories already in dataGridView3 are taken out of the refilled list, so a
                // search cannot offer them again.
                RemovePicked(listBox4, dataGridView3);
                return;
            }
            listBox4.Items.Clear();
            string s = textBox4.Text;
            foreach (KeyValuePair<string, ItemType> itemType in ItemTypes)
            {
                // Contains is ordinal and case-sensitive, so the text must appear exactly within
                // the category name.
                if (itemType.Value.Name.Contains(s))
                {
                    listBox4.Items.Add(itemType.Value.Name + ":" + itemType.Key);
                }
            }
            RemovePicked(listBox4, dataGridView3);
            return;
        }

        private void textBox2_TextChanged(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Any type containing "gem" folds into the single "gem" category. Types not listed in
        /// ItemTypeLocale return "", which means they are not categorised.
        /// </summary>
        public string ConvItemType(string itemtype)
        {
            // This is a substring test made before the dictionary check, so any type holding "gem"
            // anywhere, including a listed one, returns "gem".
            if (itemtype.Contains("gem"))
            {
                return "gem";
            }
            else if (!ItemTypeLocale.ContainsKey(itemtype))
            {
                return "";
            }
            else
            {
                // Types in ItemTypeLocale keep their own code as the category key.
                return itemtype;
            }
        }

        private void listBox4_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Reruns the item filter with the current search text and the currently selected types.
        /// </summary>
        private void button4_Click(object sender, EventArgs e)
        {
            // Applies the same rebuild as after a type selection, using the current textBox5 text
            // and dataGridView3 rows.
            Console.WriteLine("selected itemtypes=" + dataGridView3.Rows.Count);

            if (textBox5.Text == null | textBox5.Text == "")
            {
                listBox5.Items.Clear();

                foreach (var item in ItemCodes)
                {
                    Console.WriteLine("selected itemtypes=" + dataGridView3.Rows.Count);
                    if (dataGridView3.Rows.Count == 0)
                    {
                        listBox5.Items.Add(item.Value.Name + ":" + item.Key);
                        Console.WriteLine(item.Value.Name + ":" + item.Key);
                        continue;
                    }
                    else
                    {
                        for (int i = 0; i < dataGridView3.Rows.Count; i++)
                        {
                            string v = dataGridView3.Rows[i].Cells[1].Value.ToString();
                            if (ItemTypes[v].ItemList.Contains(item.Key))
                            {
                                listBox5.Items.Add(item.Value.Name + ":" + item.Key);
                            }
                            else
                            {
                                continue;
                            }
                        }
                    }
                }
            }
            else
            {

                listBox5.Items.Clear();
                string s = Strings.StrConv(textBox5.Text, VbStrConv.TraditionalChinese, 0);
                foreach (var item in ItemCodes)
                {
                    Console.WriteLine("selected itemtypes=" + dataGridView3.Rows.Count);
                    if (dataGridView3.Rows.Count == 0)
                    {
                        if (item.Value.Name.Contains(s))
                        {
                            listBox5.Items.Add(item.Value.Name + ":" + item.Key);
                            Console.WriteLine(item.Value.Name + ":" + item.Key);
                        }
                        continue;
                    }
                    else
                    {
                        for (int i = 0; i < dataGridView3.Rows.Count; i++)
                        {
                            string v = dataGridView3.Rows[i].Cells[1].Value.ToString();
                            if (ItemTypes[v].ItemList.Contains(item.Key) && item.Value.Name.Contains(s))
                            {
                                listBox5.Items.Add(item.Value.Name + ":" + item.Key);
                            }
                        }
                    }
                }
            }
            // Items already in dataGridView4 are taken out of the rebuilt list.
            RemovePicked(listBox5, dataGridView4);
        }


        private void button2_Click(object sender, EventArgs e)
        {
            // Prints every cell of the first row. Rows[0] throws ArgumentOutOfRangeException when
            // the grid has no rows.
            for (int i = 0; i < dataGridView1.Columns.Count; i++)
            {
                Console.WriteLine("data " + dataGridView1.Rows[0].Cells[i].Value?.ToString());
            }
        }

        /// <summary>
        /// Replacing the rule in place keeps its position in ItemRules; an unknown Id is appended
        /// instead. The whole settings object is then written to Equipable.json.
        /// </summary>
        private void button5_Click(object sender, EventArgs e)
        {

           // SaveData runs outside the try. If a grid value fails to convert, the exception leaves
           // the click handler before Equipable or the file is changed.
           itemRule = SaveData();
            try
            {
                // The loop replaces every rule with a matching Id, so duplicate Ids would all
                // point to the same new object.
                if (Equipable.ItemRules.Where(c => c.Id == itemRule.Id).FirstOrDefault() != null)
                {
                    for (int i = 0; i < Equipable.ItemRules.Count; i++)
                    {
                        if (Equipable.ItemRules[i].Id == itemRule.Id)
                        {
                            Equipable.ItemRules[i] = itemRule;
                        }
                    }
                }
                else
                {
                    // Appended at the end when no rule has this Id.
                    this.Equipable.ItemRules.Add(itemRule);
                }
            }
            catch (Exception)
            {
                
            }
            // LoadData runs again so the form reflects the saved rule before it closes.
            MyFileAndStrUtil.ObjectToFile(this.Equipable, Application.StartupPath + "\\Equipable.json");
            LoadData();
            (Owner as 装备分数设定).RefreshEquipList();
            (Owner as 装备分数设定).Refresh();
            // The two owner calls above need Owner to be a 装备分数设定. The as cast gives null for any
            // other owner, and calling on it throws before Close runs.
            this.Close();
        }

        /// <summary>
        /// Removes the row holding the current cell from the affix condition grid.
        /// </summary>
        private void removeMod_Click(object sender, EventArgs e)
        {

            // RowCount is checked first and && stops there, so CurrentCell is not read when the
            // grid is empty.
            if (dataGridView1.RowCount > 0 && dataGridView1.CurrentCell.RowIndex >= 0)
            {
                dataGridView1.Rows.RemoveAt(dataGridView1.CurrentCell.RowIndex);
            }
        }

        private void addMod_Click(object sender, EventArgs e)
        {
            if (listBox2.SelectedIndex >= 0)
            {
                // Passes null event arguments, which the handler does not read. It only uses
                // listBox2.SelectedIndex.
                listBox2_MouseDoubleClick(sender, null);
            }
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // components is never assigned in this class, so this branch is skipped and
            // base.Dispose alone releases the controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.listBox2 = new System.Windows.Forms.ListBox();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.词缀 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ispresent = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.condition1 = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.v1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.condition2 = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.v2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.condition3 = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.v3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Mod = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.TitleTextBox = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.listBox4 = new System.Windows.Forms.ListBox();
            this.button3 = new System.Windows.Forms.Button();
            this.textBox4 = new System.Windows.Forms.TextBox();
            this.listBox5 = new System.Windows.Forms.ListBox();
            this.button4 = new System.Windows.Forms.Button();
            this.textBox5 = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.dataGridView3 = new System.Windows.Forms.DataGridView();
            this.name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.code = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridView4 = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.劣质 = new System.Windows.Forms.CheckBox();
            this.普通 = new System.Windows.Forms.CheckBox();
            this.超强 = new System.Windows.Forms.CheckBox();
            this.魔法 = new System.Windows.Forms.CheckBox();
            this.套装 = new System.Windows.Forms.CheckBox();
            this.黄色 = new System.Windows.Forms.CheckBox();
            this.暗金 = new System.Windows.Forms.CheckBox();
            this.手工 = new System.Windows.Forms.CheckBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.button5 = new System.Windows.Forms.Button();
            this.addMod = new System.Windows.Forms.Button();
            this.removeMod = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView4)).BeginInit();
            this.SuspendLayout();
            // 
            // listBox1
            // 
            this.listBox1.FormattingEnabled = true;
            this.listBox1.ItemHeight = 12;
            this.listBox1.Location = new System.Drawing.Point(1086, 12);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(84, 28);
            this.listBox1.TabIndex = 0;
            this.listBox1.Visible = false;
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(28, 604);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(164, 21);
            this.textBox1.TabIndex = 1;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(204, 602);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 2;
            this.button1.Text = "搜索词缀";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // listBox2
            // 
            this.listBox2.FormattingEnabled = true;
            this.listBox2.ItemHeight = 12;
            this.listBox2.Location = new System.Drawing.Point(28, 635);
            this.listBox2.Name = "listBox2";
            this.listBox2.Size = new System.Drawing.Size(251, 196);
            this.listBox2.TabIndex = 3;
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.词缀,
            this.ispresent,
            this.condition1,
            this.v1,
            this.condition2,
            this.v2,
            this.condition3,
            this.v3,
            this.Mod});
            this.dataGridView1.Location = new System.Drawing.Point(362, 604);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowTemplate.Height = 23;
            this.dataGridView1.Size = new System.Drawing.Size(845, 229);
            this.dataGridView1.TabIndex = 13;
            this.dataGridView1.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellContentClick);
            // 
            // 词缀
            // 
            this.词缀.HeaderText = "词缀";
            this.词缀.Name = "词缀";
            this.词缀.ReadOnly = true;
            this.词缀.Width = 400;
            // 
            // ispresent
            // 
            this.ispresent.HeaderText = "词缀是否存在";
            this.ispresent.Name = "ispresent";
            // 
            // condition1
            // 
            this.condition1.HeaderText = "变量1条件";
            this.condition1.Items.AddRange(new object[] {
            "=",
            ">",
            "<"});
            this.condition1.Name = "condition1";
            this.condition1.Width = 70;
            // 
            // v1
            // 
            this.v1.HeaderText = "v1";
            this.v1.Name = "v1";
            this.v1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.v1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.v1.Width = 30;
            // 
            // condition2
            // 
            this.condition2.HeaderText = "变量2条件";
            this.condition2.Items.AddRange(new object[] {
            "=",
            ">",
            "<"});
            this.condition2.Name = "condition2";
            this.condition2.Width = 70;
            // 
            // v2
            // 
            this.v2.HeaderText = "v2";
            this.v2.Name = "v2";
            this.v2.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.v2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.v2.Width = 30;
            // 
            // condition3
            // 
            this.condition3.HeaderText = "变量3条件";
            this.condition3.Items.AddRange(new object[] {
            "=",
            ">",
            "<"});
            this.condition3.Name = "condition3";
            this.condition3.Width = 70;
            // 
            // v3
            // 
            this.v3.HeaderText = "v3";
            this.v3.Name = "v3";
            this.v3.Width = 30;
            // 
            // Mod
            // 
            this.Mod.HeaderText = "Mod";
            this.Mod.Name = "Mod";
            this.Mod.ReadOnly = true;
            this.Mod.Visible = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(24, 563);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(89, 19);
            this.label1.TabIndex = 14;
            this.label1.Text = "必须属性";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(135, 569);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(677, 12);
            this.label3.TabIndex = 20;
            this.label3.Text = "双击左侧词缀添加到右侧条件中，词缀是否存在不勾选的意思是“要求这件装备没有这个属性，如该装备无孔、无耐久属性等“";
            // 
            // TitleTextBox
            // 
            this.TitleTextBox.Location = new System.Drawing.Point(82, 21);
            this.TitleTextBox.Name = "TitleTextBox";
            this.TitleTextBox.Size = new System.Drawing.Size(844, 21);
            this.TitleTextBox.TabIndex = 24;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label6.Location = new System.Drawing.Point(21, 24);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(49, 19);
            this.label6.TabIndex = 25;
            this.label6.Text = "名称";
            // 
            // listBox4
            // 
            this.listBox4.FormattingEnabled = true;
            this.listBox4.ItemHeight = 12;
            this.listBox4.Location = new System.Drawing.Point(28, 347);
            this.listBox4.Name = "listBox4";
            this.listBox4.Size = new System.Drawing.Size(179, 196);
            this.listBox4.TabIndex = 28;
            this.listBox4.SelectedIndexChanged += new System.EventHandler(this.listBox4_SelectedIndexChanged);
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(132, 314);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(75, 23);
            this.button3.TabIndex = 27;
            this.button3.Text = "搜索";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click_1);
            // 
            // textBox4
            // 
            this.textBox4.Location = new System.Drawing.Point(28, 316);
            this.textBox4.Name = "textBox4";
            this.textBox4.Size = new System.Drawing.Size(98, 21);
            this.textBox4.TabIndex = 26;
            // 
            // listBox5
            // 
            this.listBox5.FormattingEnabled = true;
            this.listBox5.ItemHeight = 12;
            this.listBox5.Location = new System.Drawing.Point(458, 347);
            this.listBox5.Name = "listBox5";
            this.listBox5.Size = new System.Drawing.Size(179, 196);
            this.listBox5.TabIndex = 32;
            // 
            // button4
            // 
            this.button4.Location = new System.Drawing.Point(562, 314);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(75, 23);
            this.button4.TabIndex = 31;
            this.button4.Text = "搜索";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new System.EventHandler(this.button4_Click);
            // 
            // textBox5
            // 
            this.textBox5.Location = new System.Drawing.Point(458, 316);
            this.textBox5.Name = "textBox5";
            this.textBox5.Size = new System.Drawing.Size(98, 21);
            this.textBox5.TabIndex = 30;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label7.Location = new System.Drawing.Point(24, 282);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(129, 19);
            this.label7.TabIndex = 34;
            this.label7.Text = "选择物品部位";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label8.Location = new System.Drawing.Point(454, 282);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(129, 19);
            this.label8.TabIndex = 35;
            this.label8.Text = "选择物品类型";
            // 
            // dataGridView3
            // 
            this.dataGridView3.AllowUserToAddRows = false;
            this.dataGridView3.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView3.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.name,
            this.code});
            this.dataGridView3.Location = new System.Drawing.Point(230, 314);
            this.dataGridView3.Name = "dataGridView3";
            this.dataGridView3.RowTemplate.Height = 23;
            this.dataGridView3.Size = new System.Drawing.Size(205, 229);
            this.dataGridView3.TabIndex = 36;
            // 
            // name
            // 
            this.name.HeaderText = "部位";
            this.name.Name = "name";
            this.name.ReadOnly = true;
            // 
            // code
            // 
            this.code.HeaderText = "代码";
            this.code.Name = "code";
            this.code.ReadOnly = true;
            this.code.Width = 60;
            // 
            // dataGridView4
            // 
            this.dataGridView4.AllowUserToAddRows = false;
            this.dataGridView4.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView4.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn5,
            this.dataGridViewTextBoxColumn6});
            this.dataGridView4.Location = new System.Drawing.Point(659, 316);
            this.dataGridView4.Name = "dataGridView4";
            this.dataGridView4.RowTemplate.Height = 23;
            this.dataGridView4.Size = new System.Drawing.Size(205, 229);
            this.dataGridView4.TabIndex = 37;
            // 
            // dataGridViewTextBoxColumn5
            // 
            this.dataGridViewTextBoxColumn5.HeaderText = "物品类型";
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            this.dataGridViewTextBoxColumn5.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn6
            // 
            this.dataGridViewTextBoxColumn6.HeaderText = "代码";
            this.dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
            this.dataGridViewTextBoxColumn6.ReadOnly = true;
            this.dataGridViewTextBoxColumn6.Width = 60;
            // 
            // 劣质
            // 
            this.劣质.AllowDrop = true;
            this.劣质.AutoSize = true;
            this.劣质.Location = new System.Drawing.Point(28, 195);
            this.劣质.Name = "劣质";
            this.劣质.Size = new System.Drawing.Size(48, 16);
            this.劣质.TabIndex = 38;
            this.劣质.Text = "劣质";
            this.劣质.UseVisualStyleBackColor = true;
            // 
            // 普通
            // 
            this.普通.AllowDrop = true;
            this.普通.AutoSize = true;
            this.普通.Location = new System.Drawing.Point(82, 195);
            this.普通.Name = "普通";
            this.普通.Size = new System.Drawing.Size(48, 16);
            this.普通.TabIndex = 39;
            this.普通.Text = "普通";
            this.普通.UseVisualStyleBackColor = true;
            // 
            // 超强
            // 
            this.超强.AllowDrop = true;
            this.超强.AutoSize = true;
            this.超强.Location = new System.Drawing.Point(137, 195);
            this.超强.Name = "超强";
            this.超强.Size = new System.Drawing.Size(48, 16);
            this.超强.TabIndex = 40;
            this.超强.Text = "超强";
            this.超强.UseVisualStyleBackColor = true;
            // 
            // 魔法
            // 
            this.魔法.AllowDrop = true;
            this.魔法.AutoSize = true;
            this.魔法.Location = new System.Drawing.Point(191, 195);
            this.魔法.Name = "魔法";
            this.魔法.Size = new System.Drawing.Size(48, 16);
            this.魔法.TabIndex = 41;
            this.魔法.Text = "魔法";
            this.魔法.UseVisualStyleBackColor = true;
            // 
            // 套装
            // 
            this.套装.AllowDrop = true;
            this.套装.AutoSize = true;
            this.套装.Location = new System.Drawing.Point(245, 195);
            this.套装.Name = "套装";
            this.套装.Size = new System.Drawing.Size(48, 16);
            this.套装.TabIndex = 42;
            this.套装.Text = "套装";
            this.套装.UseVisualStyleBackColor = true;
            // 
            // 黄色
            // 
            this.黄色.AllowDrop = true;
            this.黄色.AutoSize = true;
            this.黄色.Location = new System.Drawing.Point(299, 195);
            this.黄色.Name = "黄色";
            this.黄色.Size = new System.Drawing.Size(48, 16);
            this.黄色.TabIndex = 43;
            this.黄色.Text = "黄色";
            this.黄色.UseVisualStyleBackColor = true;
            // 
            // 暗金
            // 
            this.暗金.AllowDrop = true;
            this.暗金.AutoSize = true;
            this.暗金.Location = new System.Drawing.Point(353, 195);
            this.暗金.Name = "暗金";
            this.暗金.Size = new System.Drawing.Size(48, 16);
            this.暗金.TabIndex = 44;
            this.暗金.Text = "暗金";
            this.暗金.UseVisualStyleBackColor = true;
            // 
            // 手工
            // 
            this.手工.AllowDrop = true;
            this.手工.AutoSize = true;
            this.手工.Location = new System.Drawing.Point(407, 195);
            this.手工.Name = "手工";
            this.手工.Size = new System.Drawing.Size(48, 16);
            this.手工.TabIndex = 45;
            this.手工.Text = "手工";
            this.手工.UseVisualStyleBackColor = true;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label9.Location = new System.Drawing.Point(24, 147);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(129, 19);
            this.label9.TabIndex = 46;
            this.label9.Text = "选择物品颜色";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(159, 153);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(257, 12);
            this.label10.TabIndex = 47;
            this.label10.Text = "如果未选择任何颜色，会认为是不限颜色即全选";
            // 
            // button5
            // 
            this.button5.Location = new System.Drawing.Point(1023, 869);
            this.button5.Name = "button5";
            this.button5.Size = new System.Drawing.Size(131, 37);
            this.button5.TabIndex = 49;
            this.button5.Text = "保存并关闭";
            this.button5.UseVisualStyleBackColor = true;
            this.button5.Click += new System.EventHandler(this.button5_Click);
            // 
            // addMod
            // 
            this.addMod.Location = new System.Drawing.Point(299, 650);
            this.addMod.Name = "addMod";
            this.addMod.Size = new System.Drawing.Size(48, 23);
            this.addMod.TabIndex = 50;
            this.addMod.Text = "->";
            this.addMod.UseVisualStyleBackColor = true;
            this.addMod.Click += new System.EventHandler(this.addMod_Click);
            // 
            // removeMod
            // 
            this.removeMod.Location = new System.Drawing.Point(299, 718);
            this.removeMod.Name = "removeMod";
            this.removeMod.Size = new System.Drawing.Size(48, 23);
            this.removeMod.TabIndex = 51;
            this.removeMod.Text = "<-";
            this.removeMod.UseVisualStyleBackColor = true;
            this.removeMod.Click += new System.EventHandler(this.removeMod_Click);
            // 
            // 高级拾取小助手
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1233, 939);
            this.Controls.Add(this.removeMod);
            this.Controls.Add(this.addMod);
            this.Controls.Add(this.button5);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.手工);
            this.Controls.Add(this.暗金);
            this.Controls.Add(this.黄色);
            this.Controls.Add(this.套装);
            this.Controls.Add(this.魔法);
            this.Controls.Add(this.超强);
            this.Controls.Add(this.普通);
            this.Controls.Add(this.劣质);
            this.Controls.Add(this.dataGridView4);
            this.Controls.Add(this.dataGridView3);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.listBox5);
            this.Controls.Add(this.button4);
            this.Controls.Add(this.textBox5);
            this.Controls.Add(this.listBox4);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.textBox4);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.TitleTextBox);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.listBox2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.listBox1);
            this.Name = "高级拾取小助手";
            this.Text = "高级拾取小助手";
            this.Load += new System.EventHandler(this.高级拾取小助手_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView4)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
