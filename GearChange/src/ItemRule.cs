using System.Collections.Generic;
using DBStat;

namespace GearChange
{
    /// <summary>
    /// The content of Equipable.json: every rule edited by 高级拾取小助手.
    /// </summary>
    public class AdvancedItemSettings
    {
        public List<ItemRule> ItemRules = new List<ItemRule>();
    }

    /// <summary>
    /// One rule: the items it covers (by key of Items.json or by type), the qualities and the
    /// affix conditions an item must meet.
    /// </summary>
    public class ItemRule
    {
        public string Id = "";
        public string Title = "";
        public List<string> ItemCodes = new List<string>();
        public List<string> ItemTypes = new List<string>();
        public ItemQuality ItemQualities;
        public List<StatRule> ReqStatRules = new List<StatRule>();
    }

    /// <summary>
    /// One affix condition: the modifier id from Modifier.json and up to three comparisons.
    /// </summary>
    public class StatRule
    {
        public int Modifier;
        public List<StatItem> StatItems = new List<StatItem>();

        public class StatItem
        {
            public Operator Operator;
            public int Value;
        }
    }
}
