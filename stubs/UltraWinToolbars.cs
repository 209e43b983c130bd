// Stand-in for Infragistics UltraWinToolbars: a toolbars manager over a plain WinForms MenuStrip and
// ToolStrip, with the members this program calls.
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Infragistics.Win.UltraWinToolbars;

public class SharedProps
{
    internal ToolStripItem Item = new ToolStripMenuItem();
    public string Caption { get => Item.Text; set => Item.Text = value; }
    public bool Enabled { get => Item.Enabled; set => Item.Enabled = value; }
}

public class ToolBase
{
    internal UltraToolbarsManager Manager;
    public ToolBase(string key) { Key = key; }
    public string Key { get; }
    public SharedProps SharedProps { get; } = new SharedProps();
    internal virtual void OnClick() => Manager.OnToolClick(this);
}

public class ButtonTool : ToolBase { public ButtonTool(string key) : base(key) { } }

public class PopupMenuTool : ToolBase
{
    public PopupMenuTool(string key) : base(key) { }
    public ToolStrip DropDown => ((ToolStripMenuItem)SharedProps.Item).DropDown;
    internal override void OnClick() { }
}

public class StateButtonTool : ToolBase
{
    public StateButtonTool(string key) : base(key) { }

    // Setting it raises ToolClick, as a click does
    public bool Checked
    {
        get => ((ToolStripMenuItem)SharedProps.Item).Checked;
        set { ((ToolStripMenuItem)SharedProps.Item).Checked = value; base.OnClick(); }
    }
    internal override void OnClick() => Checked = !Checked;
}

public class ToolClickEventArgs : EventArgs
{
    public ToolClickEventArgs(ToolBase tool) { Tool = tool; }
    public ToolBase Tool { get; }
}

/// <summary>
/// These args carry nothing in this stub, unlike Infragistics, whose BeforeToolDropdownEventArgs
/// expose the tool and a Cancel flag.
/// </summary>
public class BeforeToolDropdownEventArgs : EventArgs { }

public class ToolsCollection : KeyedCollection<string, ToolBase>
{
    protected override string GetKeyForItem(ToolBase item) => item.Key;
}

public class UltraToolbarsManager : Component
{
    public readonly ToolsCollection Tools = new();
    public readonly MenuStrip Menu = new();
    public readonly ToolStrip Toolbar = new();
    public event EventHandler<ToolClickEventArgs> ToolClick;

    public UltraToolbarsManager(Form form)
    {
        form.Controls.Add(Toolbar);
        form.Controls.Add(Menu);
        form.MainMenuStrip = Menu;
    }

    // place: Menu, Toolbar, a PopupMenuTool's DropDown, or null (not placed)
    public ToolBase Add(ToolBase tool, string caption, ToolStrip place)
    {
        if (place == Toolbar) tool.SharedProps.Item = new ToolStripButton();
        tool.Manager = this;
        tool.SharedProps.Item.Name = tool.Key;
        tool.SharedProps.Caption = caption;
        tool.SharedProps.Item.Click += (s, e) => tool.OnClick();
        place?.Items.Add(tool.SharedProps.Item);
        Tools.Add(tool);
        return tool;
    }

    internal void OnToolClick(ToolBase tool) => ToolClick?.Invoke(this, new ToolClickEventArgs(tool));
}
