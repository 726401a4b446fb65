/*
 * Declares enums for item destination, level, quality and comparison operators. Operator members
 * carry Description text, and the comparison symbols are padded with spaces.
 */
using System.ComponentModel;

namespace DBStat
{
    public enum ItemDestination : uint
    {
        Keep = 0,
        Sell = 1
    }

    public enum ItemLevel
    {
        Norm = 1,
        Uber = 2,
        Ultra = 4,
    }

    /// <summary>
    /// Each value is a distinct power of two, from 2 to 512, so each quality sits in its own bit,
    /// as ItemLevel's 1, 2 and 4 do.
    /// </summary>
    public enum ItemQuality
    {
        INFERIOR = 2,
        NORMAL = 4,
        SUPERIOR = 8,
        MAGIC = 16,
        SET = 32,
        RARE = 64,
        UNIQUE = 128,
        CRAFT = 256,
        TEMPERED = 512,
    }

    public enum Operator
    {
        [Description("IsPresent")]
        IsPresent = 0,

        [Description("IsNotPresent")]
        IsNotPresent = 1,

        [Description(" = ")]
        Equal = 2,

        [Description(" > ")]
        MoreThan = 3,

        [Description(" < ")]
        LessThan = 4,
    }
}
