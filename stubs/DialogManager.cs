// Stand-in for the native dialog plugin: prints the dialog and reads the user's choice as one line of standard input.
using System;

public class DialogManager
{
    public static DialogManager Instance = new DialogManager();
    string decide, cancel;

    public void SetLabel(string decide, string cancel, string close) { this.decide = decide; this.cancel = cancel; }

    public void ShowSelectDialog(string title, string message, Action<bool> callback)
    {
        Console.WriteLine(title + ": " + message + " [" + decide + "] [" + cancel + "]");
        callback(Console.ReadLine() == decide);
    }
}
