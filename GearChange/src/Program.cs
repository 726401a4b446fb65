using System;
using System.Windows.Forms;

namespace GearChange
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new 装备分数设定());
        }
    }
}
