// Stand-in for the phone's share sheet: prints the text it is handed. There is no screenshot, as there
// is no renderer here.
using System;

public class NativeShare {
	public static NativeShare shareService = new NativeShare();

	public void ShareScreenshotWithText(string text) { Console.WriteLine("Share: " + text); }
}
