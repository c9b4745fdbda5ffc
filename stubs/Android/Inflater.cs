// Stand-in for Android.Views.LayoutInflater, Android.Util.IAttributeSet and the resource table of Mono.Android:
// inflates the app's layout XML from its resource directory, creating each element's class with its
// (Context, IAttributeSet) constructor.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Util;

namespace Android.Util
{
	public interface IAttributeSet
	{
		int AttributeCount { get; }
		string GetAttributeName(int index);
		string GetAttributeValue(int index);
		string GetAttributeValue(string namespaceUri, string name);
		bool GetAttributeBooleanValue(string namespaceUri, string attribute, bool defaultValue);
		int GetAttributeIntValue(string namespaceUri, string attribute, int defaultValue);
		float GetAttributeFloatValue(string namespaceUri, string attribute, float defaultValue);
		int GetAttributeResourceValue(string namespaceUri, string attribute, int defaultValue);
	}

	sealed class XmlAttributeSet : Java.Lang.Object, IAttributeSet
	{
		readonly List<XAttribute> _Attributes;

		public XmlAttributeSet(XElement element)
		{
			_Attributes = element.Attributes().Where(a => !a.IsNamespaceDeclaration).ToList();
		}

		public int AttributeCount => _Attributes.Count;
		public string GetAttributeName(int index) => _Attributes[index].Name.LocalName;
		public string GetAttributeValue(int index) => _Attributes[index].Value;

		public string GetAttributeValue(string namespaceUri, string name) =>
			_Attributes.FirstOrDefault(a => a.Name.LocalName == name && (namespaceUri == null || a.Name.NamespaceName == namespaceUri))?.Value;

		public bool GetAttributeBooleanValue(string namespaceUri, string attribute, bool defaultValue) =>
			bool.TryParse(GetAttributeValue(namespaceUri, attribute), out var b) ? b : defaultValue;

		public int GetAttributeIntValue(string namespaceUri, string attribute, int defaultValue) =>
			int.TryParse(GetAttributeValue(namespaceUri, attribute), NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) ? i : defaultValue;

		public float GetAttributeFloatValue(string namespaceUri, string attribute, float defaultValue) =>
			float.TryParse(GetAttributeValue(namespaceUri, attribute), NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : defaultValue;

		public int GetAttributeResourceValue(string namespaceUri, string attribute, int defaultValue)
		{
			var value = GetAttributeValue(namespaceUri, attribute);
			return value != null && value.StartsWith("@") ? ResourceTable.ResolveReference(value) : defaultValue;
		}
	}

	public class DisplayMetrics : Java.Lang.Object
	{
		/// <summary>
		/// A new instance here describes a 1080 by 1920 screen at density 1, while a new
		/// DisplayMetrics on Android has these fields at zero until it is filled in.
		/// </summary>
		public float Density { get; set; } = 1f;
		public int WidthPixels { get; set; } = 1080;
		public int HeightPixels { get; set; } = 1920;
	}

	public enum ComplexUnitType
	{
		Px = 0,
		Dip = 1,
		Sp = 2
	}

	public static class TypedValue
	{
		/// <summary>
		/// Sp is scaled by Density here, since these metrics have no ScaledDensity, while Android
		/// scales it by scaledDensity; units other than Px, Dip and Sp are not defined.
		/// </summary>
		public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics) =>
			unit == ComplexUnitType.Px ? value : value * metrics.Density;
	}

	public static class Log
	{
		/// <summary>
		/// Every level writes one debug-output line with no level mark, and each method returns 0,
		/// while Android's Log methods write to logcat at their own priority and return the number
		/// of bytes written.
		/// </summary>
		public static int Debug(string tag, string msg) { System.Diagnostics.Debug.WriteLine($"{tag}: {msg}"); return 0; }
		public static int Info(string tag, string msg) => Debug(tag, msg);
		public static int Warn(string tag, string msg) => Debug(tag, msg);
		public static int Error(string tag, string msg) => Debug(tag, msg);
	}
}

namespace Android.Content.Res
{
	/// <summary>
	/// Stand-in: the app's resources. Ids come from the app's generated <c>Resource</c> class (its nested
	/// Layout, Id, Drawable, Color, String, Style classes); files come from its resource directory
	/// (layout/*.axml|xml, values/*.xml). Both are found by themselves (a class named Resource with a nested
	/// Layout class; the Resources folder beside the app) or set with <see cref="Load"/>.
	/// </summary>
	public static class ResourceTable
	{
		static readonly object _Lock = new object();
		static Dictionary<int, (string Kind, string Name)> _ById;
		static Dictionary<(string Kind, string Name), int> _ByName;
		static Dictionary<(string Kind, string Name), string> _Values;
		static string _Directory;
		static int _NextId = 0x7F7F0000;

		public static string Directory { get { EnsureLoaded(); return _Directory; } }

		public static void Load(Type resourceClass, string resourceDirectory)
		{
			lock (_Lock)
			{
				_ById = new Dictionary<int, (string, string)>();
				_ByName = new Dictionary<(string, string), int>();
				_Values = new Dictionary<(string, string), string>();
				_Directory = resourceDirectory;
				foreach (var nested in resourceClass?.GetNestedTypes() ?? Type.EmptyTypes)
				{
					var kind = nested.Name.ToLowerInvariant();
					foreach (var field in nested.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
					{
						var id = (int)field.GetValue(null);
						_ByName[(kind, field.Name)] = id;
						_ById.TryAdd(id, (kind, field.Name));
					}
				}
				var values = resourceDirectory == null ? null : Path.Combine(resourceDirectory, "values");
				if (values != null && System.IO.Directory.Exists(values))
				{
					foreach (var file in System.IO.Directory.GetFiles(values, "*.xml"))
					{
						foreach (var element in XDocument.Load(file).Root.Elements())
						{
							var name = (string)element.Attribute("name");
							if (name != null)
							{
								_Values[(element.Name.LocalName, name)] = element.Value.Trim();
							}
						}
					}
				}
			}
		}

		static void EnsureLoaded()
		{
			if (_ById != null)
			{
				return;
			}
			var resource = AppDomain.CurrentDomain.GetAssemblies()
				.Where(a => a != typeof(ResourceTable).Assembly && !a.IsDynamic)
				.SelectMany(SafeTypes)
				.FirstOrDefault(t => t.Name == "Resource" && t.GetNestedType("Layout") != null);
			Load(resource, Path.Combine(AppContext.BaseDirectory, "Resources"));
		}

		internal static IEnumerable<Type> SafeTypes(Assembly assembly)
		{
			try
			{
				return assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				return e.Types.Where(t => t != null);
			}
		}

		public static string GetName(int id)
		{
			EnsureLoaded();
			lock (_Lock)
			{
				return _ById.TryGetValue(id, out var entry) ? entry.Name : null;
			}
		}

		public static int GetId(string kind, string name)
		{
			EnsureLoaded();
			lock (_Lock)
			{
				if (!_ByName.TryGetValue((kind, name), out var id))
				{
					id = ++_NextId;
					_ByName[(kind, name)] = id;
					_ById[id] = (kind, name);
				}
				return id;
			}
		}

		/// <summary>"@+id/x", "@id/x", "@layout/x", "@android:id/x" to its id.</summary>
		public static int ResolveReference(string reference)
		{
			// The package before a colon is dropped, so "@android:id/x" gets the same id as
			// "@id/x", whereas on Android the framework's ids are separate from the app's.
			var text = reference.TrimStart('@', '+');
			var colon = text.IndexOf(':');
			if (colon >= 0)
			{
				text = text.Substring(colon + 1);
			}
			var slash = text.IndexOf('/');
			if (slash < 0)
			{
				return -1;
			}
			var kind = text.Substring(0, slash).ToLowerInvariant();
			kind = kind == "dimen" ? "dimension" : kind == "attr" ? "attribute" : kind;
			return GetId(kind, text.Substring(slash + 1).Replace('.', '_'));
		}

		public static string GetLayoutFile(int id) => GetFile("layout", id);

		/// <summary>The file of a resource in a folder of the resource directory (layout, drawable), any extension.</summary>
		public static string GetFile(string folder, int id)
		{
			var name = GetName(id);
			var dir = Directory == null ? null : Path.Combine(Directory, folder);
			if (name == null || !System.IO.Directory.Exists(dir))
			{
				return null;
			}
			return System.IO.Directory.GetFiles(dir)
				.Where(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase))
				.OrderBy(f => Path.GetFileNameWithoutExtension(f) == name ? 0 : 1)
				.FirstOrDefault();
		}

		internal static string GetValue(string kind, int id)
		{
			var name = GetName(id);
			lock (_Lock)
			{
				return name != null && _Values.TryGetValue((kind, name), out var v) ? v : null;
			}
		}

		public static int GetColor(int id)
		{
			var value = GetValue("color", id);
			if (value == null)
			{
				throw new Resources.NotFoundException($"Resource ID #0x{id:x}");
			}
			if (value.StartsWith("@"))
			{
				return GetColor(ResolveReference(value));
			}
			return Android.Graphics.Color.ParseColor(value).ToArgb();
		}

		public static string GetString(int id) =>
			GetValue("string", id) ?? throw new Resources.NotFoundException($"String resource ID #0x{id:x}");
	}

	public partial class Resources
	{
		public class NotFoundException : Java.Lang.RuntimeException
		{
			public NotFoundException(string message) : base(message) { }
		}
	}
}

namespace Android.Views
{
	public class LayoutInflater : Java.Lang.Object
	{
		static readonly object _TypesLock = new object();
		static Dictionary<string, Type> _ViewTypes;
		static int _AssemblyCount;

		public LayoutInflater(Context context) { Context = context; }
		protected LayoutInflater(LayoutInflater original, Context newContext) { Context = newContext; Factory = original.Factory; }

		public Context Context { get; }
		public IFactory Factory { get; set; }

		public static LayoutInflater From(Context context) => (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);

		public virtual LayoutInflater CloneInContext(Context newContext) => new LayoutInflater(this, newContext);

		public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

		public virtual View Inflate(int resource, ViewGroup root, bool attachToRoot)
		{
			var file = ResourceTable.GetLayoutFile(resource)
				?? throw new Resources.NotFoundException($"Layout resource ID #0x{resource:x} ({ResourceTable.GetName(resource)}) has no file in {ResourceTable.Directory}");
			var element = XDocument.Load(file).Root;
			if (element.Name.LocalName == "merge")
			{
				if (root == null || !attachToRoot)
				{
					// Android throws InflateException with this message; here it is an
					// InvalidOperationException.
					throw new InvalidOperationException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
				}
				InflateChildren(element, root);
				return root;
			}
			var attrs = new XmlAttributeSet(element);
			var view = CreateViewFromTag(element, attrs);
			ViewGroup.LayoutParams lp = root?.GenerateLayoutParams(attrs);
			if (lp != null && !attachToRoot)
			{
				view.LayoutParameters = lp;
			}
			InflateChildren(element, view);
			if (root != null && attachToRoot)
			{
				root.AddView(view, lp);
				return root;
			}
			return view;
		}

		void InflateChildren(XElement element, View parent)
		{
			foreach (var child in element.Elements())
			{
				var name = child.Name.LocalName;
				// A requestFocus element is skipped here, while Android gives focus to its parent
				// view.
				if (name == "requestFocus" || parent is not ViewGroup group)
				{
					continue;
				}
				if (name == "include")
				{
					var attrs = new XmlAttributeSet(child);
					var layout = attrs.GetAttributeValue(null, "layout");
					int index = group.ChildCount;
					Inflate(ResourceTable.ResolveReference(layout), group, true);
					// Of the include tag's own attributes only the id is applied here; Android
					// also applies its visibility and layout_ attributes to the included root.
					var id = attrs.GetAttributeValue(View.AndroidNamespace, "id");
					if (id != null && group.ChildCount > index)
					{
						group.GetChildAt(index).Id = ResourceTable.ResolveReference(id);
					}
					continue;
				}
				var childAttrs = new XmlAttributeSet(child);
				var view = CreateViewFromTag(child, childAttrs);
				var lp = group.GenerateLayoutParams(childAttrs);
				InflateChildren(child, view);
				group.AddView(view, lp);
			}
		}

		View CreateViewFromTag(XElement element, IAttributeSet attrs)
		{
			var name = element.Name.LocalName;
			if (name == "view")
			{
				name = (string)element.Attribute("class");
			}
			var view = Factory?.OnCreateView(name, Context, attrs);
			if (view == null)
			{
				view = name.Contains('.') ? CreateView(name, null, attrs) : OnCreateView(name, attrs);
			}
			return view;
		}

		protected virtual View OnCreateView(string name, IAttributeSet attrs)
		{
			try
			{
				return CreateView(name, "android.widget.", attrs);
			}
			catch (Java.Lang.ClassNotFoundException)
			{
				return CreateView(name, "android.view.", attrs);
			}
		}

		/// <summary>Creates the class named by prefix + name: android.widget.X / android.view.X name the stand-in's
		/// Android.Widget / Android.Views types; other names are the app's classes by full name (any case).</summary>
		public View CreateView(string name, string prefix, IAttributeSet attrs)
		{
			var fullName = (prefix ?? "") + name;
			var key = fullName.ToLowerInvariant();
			// Names match in any case here, as keys are lower-cased, while Android class names are
			// case-sensitive.
			if (key.StartsWith("android.view."))
			{
				key = "android.views." + key.Substring("android.view.".Length);
			}
			var type = ViewTypes(false).TryGetValue(key, out var t) || ViewTypes(true).TryGetValue(key, out t) ? t : null;
			if (type == null)
			{
				throw new Java.Lang.ClassNotFoundException(fullName);
			}
			var ctor = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
			try
			{
				// A view class without a (Context, IAttributeSet) constructor is built with its
				// (Context) one here; Android requires the two-argument constructor and fails to
				// inflate without it.
				return ctor != null
					? (View)ctor.Invoke(new object[] { Context, attrs })
					: (View)Activator.CreateInstance(type, Context);
			}
			catch (TargetInvocationException e) when (e.InnerException != null)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		static Dictionary<string, Type> ViewTypes(bool refresh)
		{
			{
				lock (_TypesLock)
				{
					if (refresh)
					{
						LoadReferencedAssemblies();
					}
					var count = AppDomain.CurrentDomain.GetAssemblies().Length;
					if (_ViewTypes == null || (refresh && count != _AssemblyCount))
					{
						_AssemblyCount = count;
						_ViewTypes = new Dictionary<string, Type>();
						foreach (var type in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(ResourceTable.SafeTypes))
						{
							if (typeof(View).IsAssignableFrom(type) && !type.IsAbstract && !type.IsGenericTypeDefinition && type.FullName != null)
							{
								_ViewTypes.TryAdd(type.FullName.Replace('+', '.').ToLowerInvariant(), type);
							}
						}
					}
					return _ViewTypes;
				}
			}
		}

		/// <summary>Loads the assemblies beside the app and those the loaded ones reference, so views of a not yet used assembly are found.</summary>
		static void LoadReferencedAssemblies()
		{
			var seen = new HashSet<string>(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetName().Name));
			foreach (var file in System.IO.Directory.GetFiles(AppContext.BaseDirectory, "*.dll").Where(f => !seen.Contains(Path.GetFileNameWithoutExtension(f))))
			{
				try
				{
					Assembly.LoadFrom(file);
				}
				catch (Exception)
				{
				}
			}
			var pending = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic));
			while (pending.Count > 0)
			{
				foreach (var name in pending.Dequeue().GetReferencedAssemblies())
				{
					if (seen.Add(name.Name))
					{
						try
						{
							pending.Enqueue(Assembly.Load(name));
						}
						catch (Exception)
						{
						}
					}
				}
			}
		}

		public interface IFactory
		{
			View OnCreateView(string name, Context context, IAttributeSet attrs);
		}
	}
}
