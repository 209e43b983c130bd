
/*
 * Shows an event log: EventLogAdd adds each text to a list, prefixed by the current time.
 */
namespace Hand.Fendevio.Sozok37.FormDebug;

// イベントのログ
public class FormDebug : Form
{
    private readonly ListBox listBox = new() { Dock = DockStyle.Fill };

    public FormDebug()
    {
        Text = "デバッグ画面";
        Controls.Add(listBox);
    }

    public void EventLogAdd(string text_) => listBox.Items.Add(DateTime.Now.ToString("HH:mm:ss ") + text_);
}
