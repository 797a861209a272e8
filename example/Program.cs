// The library's example: shows the control named by the argument on a form, with sample content
// made in code.
using System;
using System.Drawing;
using System.Windows.Forms;

internal static class Program
{
	[STAThread]
	private static void Main(string[] args)
	{
		Form form = new Form { Text = args.Length > 0 ? args[0] : "EvreRex", ClientSize = new Size(320, 240) };
		switch (args.Length > 0 ? args[0] : "")
		{
			case "SearchBox":
				EvreRex.SearchBox.SearchBox search = new EvreRex.SearchBox.SearchBox { Location = new Point(10, 10), ShadowText = "Find a friend" };
				search.EnterPressed += (s, e) => form.Text = "Enter: " + search.Text;
				search.ClearClick += (s, e) => form.Text = "Clear";
				search.MagnifyingGlassClick += (s, e) => form.Text = "Magnifier";
				form.Controls.Add(search);
				form.Controls.Add(new Button { Text = "Other", Location = new Point(10, 60) });
				break;
			default:
				Console.Error.WriteLine("usage: Example.exe SearchBox");
				return;
		}
		Application.Run(form);
	}
}
