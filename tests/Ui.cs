/*
 * Reflection helpers that read the forms' private fields and call their private handlers by name,
 * turning list boxes and grid columns into string arrays for asserts. Parallel test runs are
 * switched off, since every GearChange test rewrites the same Equipable.json.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Reaches the forms' private controls and handlers, as a user's clicks would.
/// </summary>
public static class Ui
{
    /// <summary>
    /// Static is included, so Get reads static fields as well as instance ones.
    /// </summary>
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;

    public static T Get<T>(object o, string name)
    {
        return (T)o.GetType().GetField(name, Any).GetValue(o);
    }

    public static object Call(object o, string name, params object[] args)
    {
        try
        {
            return o.GetType().GetMethod(name, Any).Invoke(o, args);
        }
        catch (TargetInvocationException e)
        {
            // Unwrapping lets a test see the handler's own exception type instead of
            // TargetInvocationException.
            throw e.InnerException;
        }
    }

    public static string[] Items(object o, string listBox)
    {
        return Get<ListBox>(o, listBox).Items.Cast<object>().Select(i => i.ToString()).ToArray();
    }

    /// <summary>Selects the entry of the list box and double-clicks it.</summary>
    public static void Pick(object o, string listBox, string entry)
    {
        var box = Get<ListBox>(o, listBox);
        // A missing entry gives IndexOf -1, which clears the selection; the tests pass none to
        // double-click with nothing selected.
        box.SelectedIndex = box.Items.IndexOf(entry);
        Call(o, listBox + "_MouseDoubleClick", null, null);
    }

    public static string[] Column(object o, string grid, int column)
    {
        // Empty cells come back as null, and bool cells as True or False.
        return Get<DataGridView>(o, grid).Rows.Cast<DataGridViewRow>().Select(r => r.Cells[column].Value?.ToString()).ToArray();
    }
}
