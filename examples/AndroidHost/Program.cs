// The host's part of running the app: starts the application and the launcher activity on the
// Android stand-in, prints the screen shown, then takes the user's input from standard input:
//   tap <id>          touch (down, up) the shown view with that id, or press a dialog's button by its text,
//   tap <text>        or touch the list row (else the view) that shows that text
//   pull <id>         drag the shown view with that id down (pull to refresh)
//   type <id> <text>  put the text into the shown view with that id (or into the field of that input row)
//   back              the device's back button
//   gopro <name>      a GoPro camera of that name is now in reach of the device (none: "gopro")
//   photo <file>      the picture the device's camera takes (and shows in its preview, if a PGM); none: "photo"
//   video <file>      the video the device's camera app records; none: "video"
//   date <yyyy-MM-dd> sets the shown date picker's date ("tap OK" confirms it)
//   (empty line)      print the screen again, with what the app's background work has done since
//   quit              leave the app as a device does when it is closed (pause, stop)
// The app's log is kept in its files (files/data/WellaVikLog.db3); what it prints goes to standard error.
// The server address is the app's setting (SettingsConstants.ServerUrl); "--server URL" sets it for this
// run, before the app starts.
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using WellaVik.AndroidUI;
using WellaVik.AndroidUI.Views.FastTransitionRefactoring;
using WellaVik.Common.Constants;

var output = Console.Out;
Console.SetOut(Console.Error);

var server = Array.IndexOf(args, "--server");
if (server >= 0 && server + 1 < args.Length)
{
	SettingsConstants.ServerUrl = args[server + 1];
}
var application = new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
Instrumentation.Instance.CallApplicationOnCreate(application);

Instrumentation.Instance.StartActivitySync(new Intent(application, typeof(HostActivity)));
Run(() => { });

string line;
while ((line = Console.In.ReadLine()) != null)
{
	var parts = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
	var activity = Instrumentation.Instance.CurrentActivity;
	if (activity == null)
		return;
	switch (parts.FirstOrDefault())
	{
		case null:
			Run(() => { });
			break;
		case "quit":
			Instrumentation.Instance.WaitForIdleSync();
			Instrumentation.Instance.CallActivityOnPause(activity);
			Instrumentation.Instance.CallActivityOnStop(activity);
			return;
		case "back":
			Run(() => activity.OnBackPressed());
			break;
		case "tap" when parts.Length > 1:
			Run(() => Tap(activity, line.Trim().Substring(4).Trim()));
			break;
		case "pull" when parts.Length > 1:
			Run(() => Touch(FindShownView(activity, parts[1]), 1, 400));
			break;
		case "gopro":
			Run(() => Com.Gopro.Wsdk.Domain.Camera.Discover.GpCameraDiscoverer.SetCamerasInReach(parts.Length > 1 ? new[] { line.Trim().Substring(5).Trim() } : new string[0]));
			break;
		case "photo":
			Run(() => Instrumentation.Instance.CameraPhoto = parts.Length > 1 ? Path.GetFullPath(line.Trim().Substring(5).Trim()) : null);
			break;
		case "video":
			Run(() => Instrumentation.Instance.CameraVideo = parts.Length > 1 ? Path.GetFullPath(line.Trim().Substring(5).Trim()) : null);
			break;
		case "date" when parts.Length > 1:
			Run(() =>
			{
				var date = DateTime.ParseExact(parts[1], "yyyy-MM-dd", null);
				Dialog.ShownDialogs.OfType<DatePickerDialog>().Last().DatePicker.UpdateDate(date.Year, date.Month - 1, date.Day);
			});
			break;
		case "type" when parts.Length > 1:
			Run(() => FindShown(activity, parts[1]).Text = parts.Length > 2 ? parts[2] : "");
			break;
		default:
			output.WriteLine("? tap <id> | type <id> <text> | pull <id> | back | gopro <name> | photo <file> | video <file> | date <yyyy-MM-dd> | quit");
			break;
	}
}

void Run(Action action)
{
	try
	{
		// What background work posted since the last line shows before the user acts on the screen.
		Instrumentation.Instance.WaitForIdleSync();
		action();
		Instrumentation.Instance.WaitForIdleSync();
	}
	catch (Exception ex)
	{
		output.WriteLine("! " + ex.Message);
	}
	var activity = Instrumentation.Instance.CurrentActivity;
	if (activity == null)
		output.WriteLine("== the app has closed");
	else
		Print(activity);
}

void Tap(Activity activity, string target)
{
	var dialogButton = Dialog.ShownDialogs.OfType<AlertDialog>().SelectMany(d => new[] { -1, -2, -3 }.Select(d.GetButton)).FirstOrDefault(b => b?.Text == target);
	var view = dialogButton ?? (typeof(Resource.Id).GetField(target) != null ? FindShownView(activity, target) : RowShowing(activity, target));
	Touch(view, 1, 1);
}

void Touch(View view, float x, float upY)
{
	view.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Down, x, 1, 0));
	view.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Up, x, upY, 0));
}

TextView FindShown(Activity activity, string idName)
{
	var view = FindShownView(activity, idName);
	// An input row (a control holding one text field) takes the text into its field.
	return view as TextView ?? Fields(view).FirstOrDefault() ?? throw new ArgumentException(idName + " is a " + view.GetType().Name);

	static IEnumerable<EditText> Fields(View v) => v is EditText e ? new[] { e }
		: v is ViewGroup g ? Enumerable.Range(0, g.ChildCount).SelectMany(i => Fields(g.GetChildAt(i))) : Enumerable.Empty<EditText>();
}

View FindShownView(Activity activity, string idName)
{
	var field = typeof(Resource.Id).GetField(idName) ?? throw new ArgumentException("no id " + idName);
	var id = (int)field.GetValue(null);
	return Find(activity, v => v.Id == id) ?? throw new ArgumentException(idName + " is not shown");
}

// The touch lands on the row (a list's item view) or clickable view holding the text (or an empty field's hint).
View RowShowing(Activity activity, string text)
{
	var view = Find(activity, v => v is TextView tv && (tv.Text == text || tv.Text.Length == 0 && tv.Hint == text)) ?? throw new ArgumentException("\"" + text + "\" is not shown");
	for (var v = view; v != null; v = v.Parent as View)
	{
		if (v is App3.Interfaces.IItemTemplate || v.Clickable)
			return v;
	}
	return view;
}

View Find(Activity activity, Func<View, bool> match)
{
	var screen = (activity as HostActivity)?.ScreenStack.CurrentScreen;
	return FindIn(screen, match) ?? FindIn(activity.ContentView, match);

	static View FindIn(View root, Func<View, bool> match)
	{
		if (root == null || root.Visibility != ViewStates.Visible)
			return null;
		if (match(root))
			return root;
		var group = root as ViewGroup;
		return Enumerable.Range(0, group?.ChildCount ?? 0).Select(i => FindIn(group.GetChildAt(i), match)).LastOrDefault(v => v != null);
	}
}

void Print(Activity activity)
{
	var screen = (activity as HostActivity)?.ScreenStack.CurrentScreen;
	output.WriteLine($"== {activity.GetType().Name}: {screen?.GetType().Name ?? "no screen"} ({screen?.DataContext?.GetType().Name ?? "no view model"})");
	PrintView(activity.ContentView, 0);
	foreach (var dialog in Dialog.ShownDialogs.OfType<AlertDialog>())
	{
		var buttons = new[] { -1, -3, -2 }.Select(dialog.GetButton).Where(b => b != null).Select(b => $"[{b.Text}]");
		output.WriteLine($"Dialog \"{dialog.Title}\": {(dialog as DatePickerDialog)?.DatePicker.DateTime.ToString("yyyy-MM-dd") ?? dialog.Message} {string.Join(" ", buttons)}");
	}
	output.Flush();
}

void PrintView(View view, int depth)
{
	if (view == null)
		return;
	var name = view.Id > 0 ? Android.Content.Res.ResourceTable.GetName(view.Id) + " " : "";
	var text = view is TextView tv ? (tv.Text.Length > 0 ? $" \"{tv.Text}\"" : tv.Hint != null ? $" ({tv.Hint})" : tv is EditText ? " \"\"" : "") : "";
	var state = (view.Visibility != ViewStates.Visible ? " " + view.Visibility.ToString().ToLowerInvariant() : "")
		+ (view.Enabled ? "" : " disabled") + (view.Selected ? " selected" : "") + (view is CompoundButton { Checked: true } ? " checked" : "") + (view.IsFocused ? " focused" : "");
	output.WriteLine($"{new string(' ', depth * 2)}{name}{view.GetType().Name}{text}{state}");
	if (view.Visibility == ViewStates.Visible && view is ViewGroup group)
	{
		for (int i = 0; i < group.ChildCount; i++)
			PrintView(group.GetChildAt(i), depth + 1);
	}
}
