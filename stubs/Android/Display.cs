// Stand-in for the device's screen and touch: it prints what the page on screen shows, numbering
// each element that can be touched or typed into, and carries out the user's lines on them.
using System.Globalization;
using Microsoft.Maui.Controls.Internals;

namespace AndroidHost
{
    public static partial class Screen
    {
        private const string Indent = "     ";
        private static int _prompts;
        private static List<Func<string?, string?>> _targets = new();

        /// <summary>A prompt is open: the next line answers it.</summary>
        public static bool Prompting => Volatile.Read(ref _prompts) > 0;

        /// <summary>Prints the screen once the app has settled: nothing busy and two looks alike.</summary>
        public static void PrintWhenSettled()
        {
            string? last = null;
            for (var i = 0; i < 100; i++)
            {
                Thread.Sleep(100);
                string now;
                bool busy;
                try
                {
                    (now, busy) = Render();
                }
                catch (InvalidOperationException)
                {
                    continue; // a list changed while it was read
                }
                if (now == last && (!busy || Prompting))
                    break;
                last = now;
            }
            Console.WriteLine(last);
        }

        /// <summary>"N" touches element N; "N = text" types the text into it and presses Enter, or picks that choice.</summary>
        public static void Do(string line)
        {
            var parts = line.Split('=', 2);
            var targets = _targets;
            if (!int.TryParse(parts[0].Trim(), out var n) || n < 1 || n > targets.Count)
            {
                Console.WriteLine($"[screen] no element '{parts[0].Trim()}': type N, N = text, nfc <text> or scan <text>");
                return;
            }
            var problem = targets[n - 1](parts.Length == 2 ? parts[1].Trim() : null);
            if (problem != null)
                Console.WriteLine($"[screen] {problem}");
        }

        private static (string Text, bool Busy) Render()
        {
            var page = CurrentPage;
            var view = new Look();
            if (page == null)
                return ("", false);
            view.Lines.Add($"=== {(string.IsNullOrEmpty(page.Title) ? page.GetType().Name : page.Title)} ===");
            foreach (var item in page.ToolbarItems)
                view.Touchable($"[{item.Text}] (toolbar)", _ => Touched(((IMenuItemController)item).Activate));
            view.Walk(page);
            if (_window!.Navigation.ModalStack.Count == 0 && _window.Page is Shell shell
                && ((IFlyoutView)shell).FlyoutBehavior != FlyoutBehavior.Disabled)
            {
                foreach (var content in shell.Items.SelectMany(i => i.Items).SelectMany(s => s.Items).Where(Shell.GetFlyoutItemIsVisible))
                    view.Touchable($"≡ {content.Title} (menu)", _ => Touched(() => shell.GoToAsync("//" + content.Route)));
            }
            _targets = view.Targets;
            return (string.Join(Environment.NewLine, view.Lines), view.Busy);
        }

        private static string? Touched(Action touch)
        {
            touch();
            return null;
        }

        /// <summary>One look at the page: its lines, and what each number touches.</summary>
        private sealed class Look
        {
            public readonly List<string> Lines = new();
            public readonly List<Func<string?, string?>> Targets = new();
            public bool Busy;
            private int _labelLine = -1;
            private string? _labelText;

            public void Touchable(string text, Func<string?, string?> act)
            {
                Targets.Add(act);
                Lines.Add($"{Targets.Count,3}  {text}");
            }

            public void Walk(IVisualTreeElement element)
            {
                if (element is VisualElement { IsVisible: false })
                    return;
                switch (element)
                {
                    case Label label:
                        var text = TextOf(label);
                        if (!string.IsNullOrWhiteSpace(text))
                        {
                            (_labelLine, _labelText) = (Lines.Count, text);
                            Lines.Add(Indent + text);
                        }
                        return;
                    case Entry entry:
                        var shown = entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text;
                        Touchable($"{Caption(entry.Placeholder)} = {shown}{(entry.IsReadOnly ? " (read-only)" : "")}", typed =>
                        {
                            if (entry.IsReadOnly)
                                return "the field is read-only";
                            if (typed == null)
                                return "type into a field with: N = text";
                            entry.Text = typed;
                            // Sets the whole text at once and then sends Completed, whereas typing
                            // on a device changes Text key by key before Enter.
                            entry.SendCompleted();
                            return null;
                        });
                        return;
                    case Picker picker:
                        Touchable($"{Caption(null, picker.Title)} = {(picker.SelectedIndex < 0 ? "" : picker.Items[picker.SelectedIndex])}"
                            + $" (choices: {string.Join(" | ", picker.Items)})", typed =>
                        {
                            var index = picker.Items.IndexOf(typed ?? "");
                            if (index < 0)
                                return "choose with: N = one of the choices";
                            // Sets SelectedIndex directly, whereas on a device the picker's choice
                            // dialog opens first.
                            picker.SelectedIndex = index;
                            return null;
                        });
                        return;
                    case Button button:
                        // Raises only Clicked; a real tap on a button raises Pressed and Released
                        // before it.
                        Touchable($"[{button.Text}]", _ => Touched(((IButton)button).Clicked));
                        return;
                    case ImageButton imageButton:
                        var name = imageButton.Source switch
                        {
                            FileImageSource file => file.File,
                            FontImageSource font => "glyph U+" + ((int)font.Glyph[0]).ToString("X4", CultureInfo.InvariantCulture),
                            var source => source?.ToString()
                        };
                        Touchable($"[{name}]", _ => Touched(((IButton)imageButton).Clicked));
                        return;
                    case ActivityIndicator { IsRunning: true }:
                        Busy = true;
                        Lines.Add(Indent + "(busy)");
                        return;
                    case SelectableItemsView list:
                        Rows(list);
                        return;
                }
                foreach (var child in element.GetVisualChildren())
                    Walk(child);
            }

            /// <summary>Each row as the texts that its template shows, then the buttons inside it.</summary>
            private void Rows(SelectableItemsView list)
            {
                foreach (var item in list.ItemsSource?.Cast<object>().ToList() ?? [])
                {
                    var row = list.ItemTemplate?.CreateContent() as View ?? new Label { Text = item.ToString() };
                    row.BindingContext = item;
                    var texts = row.GetVisualTreeDescendants().OfType<Label>().Select(TextOf).Where(t => !string.IsNullOrWhiteSpace(t));
                    var text = $"> {string.Join(" | ", texts)}{(Equals(list.SelectedItem, item) ? " (chosen)" : "")}";
                    if (list.SelectionMode == SelectionMode.None)
                        Lines.Add(Indent + text);
                    else
                        Touchable(text, _ => Touched(() => list.SelectedItem = item));
                    foreach (var button in row.GetVisualTreeDescendants().OfType<Button>().Where(b => b.IsVisible))
                        Walk(button);
                }
            }

            /// <summary>The field's placeholder, else the label just above it, which it then stands for, else its title.</summary>
            private string Caption(string? placeholder, string? title = null)
            {
                if (!string.IsNullOrEmpty(placeholder))
                    return placeholder;
                if (_labelLine != Lines.Count - 1 || _labelText == null)
                    return title ?? "(field)";
                Lines.RemoveAt(_labelLine);
                _labelLine = -1;
                return _labelText;
            }

            private static string? TextOf(Label label) => label.FormattedText?.ToString() ?? label.Text;
        }
    }
}
