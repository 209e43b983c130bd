/*
 * Wraps a PrintPreviewControl in a form with a print button and an optional second button. The
 * second button hands control back to the caller and redraws the preview when the callback returns
 * true.
 */
using System.Drawing.Printing;

namespace Hand.Fendevio;

// 印刷プレビュー（印刷・印字設定ボタン付き）
public class PrintPreviewDialog : Form
{
    public delegate bool EventHandlerButtonClick(object sender, string id_);

    public PrintPreviewDialog(PrintDocument document_, string id_, bool option2_, EventHandlerButtonClick option2Click_)
    {
        PrintPreviewControl preview = new() { Dock = DockStyle.Fill, Document = document_, Zoom = 1 };
        Button buttonPrint = new() { Text = "印刷", AutoSize = true }, buttonOption2 = new Button { Text = "印字設定", AutoSize = true, Enabled = option2_ };
        buttonPrint.Click += (s, e) => document_.Print();
        // 印字設定で OK なら描き直す
        buttonOption2.Click += (s, e) =>
        {
            // InvalidatePreview runs the document's print cycle again, so a SozokuDocument
            // rebuilds its pages with whatever the callback changed.
            if (option2Click_ != null && option2Click_(this, id_))
                preview.InvalidatePreview();
        };
        FlowLayoutPanel bar = new() { Dock = DockStyle.Top, Height = 36 };
        bar.Controls.AddRange(new Control[] { buttonPrint, buttonOption2 });
        Controls.Add(preview);
        // The bar is added after the preview, so it is docked first along the top and the filled
        // preview takes only the rest.
        Controls.Add(bar);
        Text = "印刷プレビュー - " + id_;
        Size = new System.Drawing.Size(800, 700);
    }
}
