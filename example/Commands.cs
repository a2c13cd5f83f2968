// Typed commands of the example: each line becomes input, a pointer event, a message or a look at the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Turns typed lines into actions and keeps one touch gesture open across commands. Touch records
/// the held object and its press position. A drag on that same object continues the gesture.
/// Release ends it.
/// </summary>
public static class Commands
{
	/// <summary>
	/// The object last touched; release sets it back to null.
	/// </summary>
	static GameObject held;
	/// <summary>
	/// Pointer position of the open gesture. Touch sets it, and each drag on the held object moves
	/// it to where that drag ended.
	/// </summary>
	static Vector2 heldAt;
	/// <summary>
	/// Becomes true once a drag continues the held gesture, so release knows to send an end-drag
	/// event as well.
	/// </summary>
	static bool dragging;

	/// <summary>
	/// Only the command word is lowercased; arguments keep their case because object names are
	/// matched exactly. Run returns false both for an unknown word and for wrong or badly formed
	/// arguments, and both cases print the same "Unknown command" line.
	/// </summary>
	public static void Execute(string line)
	{
		// A null separator array splits on any whitespace. Together with RemoveEmptyEntries, a
		// blank or space-only line gives no words and returns without printing anything.
		string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return;
		}

		string command = words[0].ToLowerInvariant();
		string[] args = words.Skip(1).ToArray();
		bool ran;
		try
		{
			ran = Run(command, args);
		}
		catch (Exception e)
		{
			Engine.Print("Exception: " + e.GetType().Name + ": " + e.Message);
			Console.Error.WriteLine(e);
			// Counts a throwing command as handled, so it is not reported as unknown as well.
			ran = true;
		}
		if (!ran)
		{
			Engine.Print("Unknown command: " + line.Trim());
		}
	}

	/// <summary>
	/// Each case checks its argument count and format first and returns false when they don't fit.
	/// For example, "drag Box 5" has two arguments instead of three, so Execute reports it as
	/// unknown.
	/// </summary>
	static bool Run(string command, string[] args)
	{
		switch (command)
		{
			case "wait":
				float seconds;
				// The seconds are parsed with the invariant culture, so "0.5" is accepted and
				// "0,5" is rejected.
				if (args.Length != 1 || !TryFloat(args[0], out seconds)) return false;
				Engine.Run(seconds);
				return true;
			case "press":
				if (args.Length != 1) return false;
				Engine.PressButton(args[0]);
				Engine.Frame();
				return true;
			case "click":
				if (args.Length != 1) return false;
				WithObject(args[0], Click);
				return true;
			case "touch":
				if (args.Length != 1) return false;
				WithObject(args[0], Touch);
				return true;
			case "release":
				if (args.Length != 1) return false;
				WithObject(args[0], Release);
				return true;
			case "drag":
				float dx, dy;
				if (args.Length != 3 || !TryFloat(args[1], out dx) || !TryFloat(args[2], out dy)) return false;
				// The frame argument is false because Drag calls Engine.Frame itself between its
				// steps.
				WithObject(args[0], o => Drag(o, new Vector2(dx, dy)), false);
				return true;
			case "send":
				if (args.Length != 2 && args.Length != 3) return false;
				// The optional third word becomes the single argument. "send Door Open" passes
				// none, while "send Door Open 2" passes 2.
				WithObject(args[0], o => Send(o, args[1], args.Length == 3 ? args[2] : null));
				return true;
			case "load":
				if (args.Length != 1) return false;
				SceneManager.LoadScene(args[0]);
				Engine.Frame();
				return true;
			case "focus":
				// Accepts exactly the lowercase words true and false; "True" is rejected.
				if (args.Length != 1 || (args[0] != "false" && args[0] != "true")) return false;
				Engine.SetApplicationFocus(args[0] == "true");
				Engine.Frame();
				return true;
			case "show":
				// With no argument every active object is listed; with one, a single object is
				// inspected. Neither path advances a frame.
				if (args.Length == 0) ShowScreen();
				else if (args.Length == 1) WithObject(args[0], ShowObject, false);
				else return false;
				return true;
			case "prefs":
				if (args.Length != 0) return false;
				ShowPrefs();
				return true;
			default:
				return false;
		}
	}

	static bool TryFloat(string text, out float value)
	{
		return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
	}

	/// <summary>
	/// Prints a notice and skips the action when the spec matches nothing. Otherwise it runs the
	/// action and then advances one frame, unless frame is false.
	/// </summary>
	static void WithObject(string spec, Action<GameObject> action, bool frame = true)
	{
		GameObject target = FindObject(spec);
		if (target == null)
		{
			Engine.Print("No object named " + spec);
			return;
		}
		action(target);
		if (frame)
		{
			Engine.Frame();
		}
	}

	#region Finding objects
	/// <summary>
	/// A spec without '#' is first tried with GameObject.Find. When that fails, the spec is walked
	/// by '/' segments: the first segment is looked up among the roots, then anywhere in the
	/// hierarchy, and each later segment only among the direct children of the previous match. This
	/// walk goes through transform children, so it also reaches inactive children.
	/// </summary>
	public static GameObject FindObject(string spec)
	{
		if (spec.IndexOf('#') < 0)
		{
			GameObject found = GameObject.Find(spec);
			if (found != null)
			{
				return found;
			}
		}

		string[] segments = spec.Split('/');
		List<GameObject> roots = Engine.Roots().ToList();
		GameObject current = Pick(roots, segments[0]);
		if (current == null)
		{
			current = Pick(AllObjects().ToList(), segments[0]);
		}
		// The walk stops at the first segment that matches nothing, so current stays null. For
		// example, "DoorA/DoorACanvas/DoorAEnterButton" resolves the root DoorA, then its child
		// canvas, then the button inside it.
		for (int i = 1; i < segments.Length && current != null; i++)
		{
			current = Pick(Children(current).ToList(), segments[i]);
		}
		// A single word that names no object can still name a component type. In a boss level,
		// "show BossHealth" finds the object named Boss.
		if (current == null && segments.Length == 1)
		{
			current = AllObjects().FirstOrDefault(o => o.GetComponents<Component>().Any(c => c.GetType().Name == spec));
		}
		return current;
	}

	/// <summary>
	/// A "name#n" segment picks the n-th candidate (counting from 1) that has that name; a plain
	/// name picks the first. With two siblings named Button, "Button#2" gives the second one. An
	/// index of zero or past the count gives null. Because hash must be greater than 0, a segment
	/// that starts with '#' is taken literally.
	/// </summary>
	static GameObject Pick(List<GameObject> candidates, string segment)
	{
		string name = segment;
		int index = 1;
		int hash = segment.LastIndexOf('#');
		if (hash > 0 && int.TryParse(segment.Substring(hash + 1), out index))
		{
			name = segment.Substring(0, hash);
		}
		List<GameObject> named = candidates.Where(o => o.name == name).ToList();
		if (named.Count == 0)
		{
			// Objects created from prefabs can carry a "(Clone)" suffix, so a name with no exact
			// match is retried with that suffix.
			named = candidates.Where(o => o.name == name + "(Clone)").ToList();
		}
		return index >= 1 && index <= named.Count ? named[index - 1] : null;
	}

	/// <summary>
	/// Yields the direct children in transform order; deeper descendants are not included.
	/// </summary>
	static IEnumerable<GameObject> Children(GameObject parent)
	{
		for (int i = 0; i < parent.transform.childCount; i++)
		{
			yield return parent.transform.GetChild(i).gameObject;
		}
	}

	/// <summary>
	/// Depth-first, parent before children, going over each root in the order Engine.Roots gives
	/// them.
	/// </summary>
	static IEnumerable<GameObject> AllObjects()
	{
		foreach (GameObject root in Engine.Roots())
		{
			foreach (GameObject o in WithDescendants(root))
			{
				yield return o;
			}
		}
	}

	static IEnumerable<GameObject> WithDescendants(GameObject parent)
	{
		yield return parent;
		// The child list is copied before recursing, so the walk covers the children present when
		// this object is reached.
		foreach (GameObject child in Children(parent).ToList())
		{
			foreach (GameObject o in WithDescendants(child))
			{
				yield return o;
			}
		}
	}

	/// <summary>
	/// Builds a path that FindObject resolves back to the same object. A "#n" suffix is added only
	/// where siblings share a name: the second of two roots named Button becomes "Button#2". A
	/// unique name stays bare.
	/// </summary>
	public static string PathOf(GameObject target)
	{
		Transform parent = target.transform.parent;
		List<GameObject> siblings = parent == null ? Engine.Roots().ToList() : Children(parent.gameObject).ToList();
		List<GameObject> named = siblings.Where(o => o.name == target.name).ToList();
		string segment = named.Count > 1 ? target.name + "#" + (named.IndexOf(target) + 1) : target.name;
		return parent == null ? segment : PathOf(parent.gameObject) + "/" + segment;
	}
	#endregion

	#region Acting
	static void Click(GameObject target)
	{
		Pointer<IPointerClickHandler>(target, Position(target), (h, e) => h.OnPointerClick(e));
	}

	/// <summary>
	/// Converting to Vector2 drops z. The world position is used directly as the pointer position.
	/// </summary>
	static Vector2 Position(GameObject target)
	{
		return target.transform.position;
	}

	static bool Reachable(GameObject target)
	{
		string reason = Unreachable(target);
		if (reason != null)
		{
			Engine.Print(target.name + " " + reason);
		}
		return reason == null;
	}

	/// <summary>
	/// Returns null when the object can be reached. Otherwise it returns the reason: the object is
	/// inactive, or the object itself or one of its ancestors has an enabled CanvasGroup that does
	/// not block raycasts.
	/// </summary>
	static string Unreachable(GameObject target)
	{
		if (!target.activeInHierarchy)
		{
			return "is inactive";
		}
		for (Transform t = target.transform; t != null; t = t.parent)
		{
			CanvasGroup group = t.GetComponent<CanvasGroup>();
			if (group != null && group.enabled && !group.blocksRaycasts)
			{
				return "is hidden: " + t.name + " blocks raycasts";
			}
		}
		return null;
	}

	/// <summary>
	/// Handlers that are not Behaviours always count as live. Behaviours count only while they are
	/// enabled and their object is active in the hierarchy.
	/// </summary>
	static bool IsLive(object handler)
	{
		Behaviour behaviour = handler as Behaviour;
		return behaviour == null || (behaviour.enabled && behaviour.gameObject.activeInHierarchy);
	}

	static void Pointer<T>(GameObject target, Vector2 position, Action<T, PointerEventData> call) where T : class
	{
		if (Reachable(target))
		{
			if (Receiver<T>(target) == null)
			{
				Engine.Print(target.name + " takes no " + typeof(T).Name.Substring(1).Replace("Handler", "") + " event");
			}
			Deliver(target, position, call);
		}
	}

	/// <summary>
	/// Climbs from the target through its parents to the first object that has a live T handler, so
	/// a child with no handler passes the event up. Returns null when none is found up to the root.
	/// </summary>
	static GameObject Receiver<T>(GameObject target) where T : class
	{
		GameObject receiver = target;
		while (receiver != null && !receiver.GetComponents<T>().Any(IsLive))
		{
			receiver = receiver.transform.parent == null ? null : receiver.transform.parent.gameObject;
		}
		return receiver;
	}

	/// <summary>
	/// Calls every live T handler on the receiver only, all with one shared event carrying the
	/// given position. The handler list is filtered before any call, so a handler disabled by an
	/// earlier one in the same delivery is still called.
	/// </summary>
	static void Deliver<T>(GameObject target, Vector2 position, Action<T, PointerEventData> call) where T : class
	{
		GameObject receiver = Receiver<T>(target);
		if (receiver == null)
		{
			return;
		}
		PointerEventData eventData = new PointerEventData(EventSystem.current) { position = position };
		foreach (T handler in receiver.GetComponents<T>().Where(IsLive).ToList())
		{
			call(handler, eventData);
		}
	}

	/// <summary>
	/// Sends pointer-down and then opens the gesture. An unreachable object leaves held and the
	/// other fields unchanged.
	/// </summary>
	static void Touch(GameObject target)
	{
		if (Reachable(target))
		{
			Pointer<IPointerDownHandler>(target, Position(target), (h, e) => h.OnPointerDown(e));
			held = target;
			heldAt = Position(target);
			dragging = false;
		}
	}

	static void Release(GameObject target)
	{
		// Releasing the held object happens where its gesture last was, so a release after "drag"
		// lands at the end of that drag. Any other object is released at its own position.
		Vector2 at = held == target ? heldAt : Position(target);
		Pointer<IPointerUpHandler>(target, at, (h, e) => h.OnPointerUp(e));
		if (held == target && dragging)
		{
			Deliver<IEndDragHandler>(target, at, (h, e) => h.OnEndDrag(e));
		}
		// Cleared even when a different object was released, which drops the open gesture.
		held = null;
	}

	/// <summary>
	/// Two modes. If the target is not held, the drag is a complete gesture: down, begin-drag,
	/// moves, up, end-drag. If the target is held, the drag continues the touch: begin-drag is sent
	/// only the first time, the moves start at heldAt, and the pointer stays down until release.
	/// </summary>
	static void Drag(GameObject target, Vector2 delta)
	{
		if (!Reachable(target))
		{
			return;
		}
		// An object is draggable when some object up its chain takes begin-drag or drag events.
		if (Receiver<IBeginDragHandler>(target) == null && Receiver<IDragHandler>(target) == null)
		{
			Engine.Print(target.name + " cannot be dragged");
			return;
		}
		bool gesture = held != target;
		Vector2 start = gesture ? Position(target) : heldAt;
		if (gesture)
		{
			// Deliver is used instead of Pointer, so reachability is not checked again and no
			// missing-handler notice is printed.
			Deliver<IPointerDownHandler>(target, start, (h, e) => h.OnPointerDown(e));
		}
		if (gesture || !dragging)
		{
			Deliver<IBeginDragHandler>(target, start, (h, e) => h.OnBeginDrag(e));
			Engine.Frame();
		}
		// One move per 10 units of the larger axis, and at least one move. For a delta of (25,
		// -4): 25 / 10 = 2.5, rounded up to 3 moves, at start plus (8.33, -1.33), (16.67, -2.67)
		// and (25, -4). A zero delta still gives one move, at start.
		int steps = Mathf.Max(1, Mathf.CeilToInt(Mathf.Max(Mathf.Abs(delta.x), Mathf.Abs(delta.y)) / 10f));
		for (int i = 1; i <= steps; i++)
		{
			Deliver<IDragHandler>(target, start + delta * ((float)i / steps), (h, e) => h.OnDrag(e));
			Engine.Frame();
		}
		if (gesture)
		{
			Deliver<IPointerUpHandler>(target, start + delta, (h, e) => h.OnPointerUp(e));
			Deliver<IEndDragHandler>(target, start + delta, (h, e) => h.OnEndDrag(e));
			Engine.Frame();
		}
		else
		{
			// Stores the end point so the next drag continues from here and release happens here.
			heldAt = start + delta;
			dragging = true;
		}
	}

	/// <summary>
	/// Finds a public or non-public instance method with the message name, declared on any
	/// MonoBehaviour type of the target or its base types. The first match is kept, and only its
	/// parameter list is used to choose how the argument is converted. The call itself goes through
	/// Unity's SendMessage on the target.
	/// </summary>
	static void Send(GameObject target, string message, string word)
	{
		BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
		MethodInfo method = null;
		foreach (MonoBehaviour b in target.GetComponents<MonoBehaviour>())
		{
			for (Type t = b.GetType(); t != null && method == null; t = t.BaseType)
			{
				method = t.GetMethods(flags | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == message);
			}
		}
		if (method == null)
		{
			Engine.Print(target.name + " has no receiver for " + message);
			return;
		}
		if (!target.activeInHierarchy)
		{
			Engine.Print(target.name + " is inactive");
			return;
		}
		if (word == null)
		{
			target.SendMessage(message);
		}
		else
		{
			ParameterInfo[] parameters = method.GetParameters();
			// When the found method has exactly one parameter, its type steers the conversion;
			// otherwise object is passed as the wanted type.
			target.SendMessage(message, Argument(word, parameters.Length == 1 ? parameters[0].ParameterType : typeof(object)));
		}
	}

	/// <summary>
	/// Tries, in order: an integer when the word has no dot, a float when it has one, true or
	/// false, a component of the object the word names, and finally the word itself. An integer
	/// word stays an int whatever type the parameter expects. For a one-parameter method taking
	/// Collider2D, the word Player yields the Player's BoxCollider2D.
	/// </summary>
	static object Argument(string word, Type wanted)
	{
		int number;
		float real;
		if (!word.Contains(".") && int.TryParse(word, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
		{
			return number;
		}
		if (word.Contains(".") && float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out real))
		{
			return real;
		}
		if (word == "true" || word == "false")
		{
			return word == "true";
		}
		GameObject other = FindObject(word);
		// The component wanted by the parameter is used when the parameter is a Component type;
		// otherwise a Collider2D is looked for.
		Component component = other == null ? null : other.GetComponent(typeof(Component).IsAssignableFrom(wanted) ? wanted : typeof(Collider2D));
		if (component != null)
		{
			return component;
		}
		return word;
	}
	#endregion

	#region Showing
	/// <summary>
	/// Prints one line per active object, in hierarchy order, with parts separated by two spaces:
	/// the path, enabled Text content in quotes, an enabled Image (with its color unless it is
	/// white), a CanvasRenderer alpha other than 1, a CanvasGroup alpha and a Toggle state. For
	/// example: "PauseMenu  alpha 1". The selected object is printed last.
	/// </summary>
	static void ShowScreen()
	{
		foreach (GameObject o in AllObjects().Where(o => o.activeInHierarchy))
		{
			List<string> parts = new List<string> { PathOf(o) };
			Text text = o.GetComponent<Text>();
			if (text != null && text.enabled)
			{
				parts.Add("\"" + text.text + "\"");
			}
			Image image = o.GetComponent<Image>();
			if (image != null && image.enabled)
			{
				parts.Add(image.color == Color.white ? "image" : "image" + Format(image.color));
			}
			CanvasRenderer renderer = o.GetComponent<CanvasRenderer>();
			if (renderer != null && renderer.GetAlpha() != 1f)
			{
				parts.Add("renderer alpha " + Format(renderer.GetAlpha()));
			}
			CanvasGroup group = o.GetComponent<CanvasGroup>();
			if (group != null)
			{
				parts.Add("alpha " + Format(group.alpha));
			}
			Toggle toggle = o.GetComponent<Toggle>();
			if (toggle != null)
			{
				parts.Add(toggle.isOn ? "on" : "off");
			}
			Engine.Print(string.Join("  ", parts));
		}
		GameObject selected = EventSystem.current == null ? null : EventSystem.current.currentSelectedGameObject;
		Engine.Print("Selected: " + (selected == null ? "none" : PathOf(selected)));
	}

	/// <summary>
	/// Prints a header with path, active state, tag and layer, then each component's type name
	/// followed by its members, one per line.
	/// </summary>
	static void ShowObject(GameObject target)
	{
		Engine.Print(PathOf(target) + (target.activeInHierarchy ? "" : " (inactive)") + "  tag " + target.tag + "  layer " + target.layer);
		foreach (Component component in target.GetComponents<Component>())
		{
			Type type = component.GetType();
			Engine.Print("  " + type.Name);
			foreach (MemberInfo member in Members(type))
			{
				Engine.Print("    " + member.Name + " = " + Value(component, member));
			}
		}
	}

	/// <summary>
	/// Walks from the component's type up through its base types, stopping at MonoBehaviour,
	/// Behaviour, Component or Object, so members declared on those Unity base types are left out.
	/// Inserting at index 0 lists base-class members before derived ones. Only public instance
	/// fields and readable, non-indexed properties are collected.
	/// </summary>
	static IEnumerable<MemberInfo> Members(Type type)
	{
		List<MemberInfo> members = new List<MemberInfo>();
		for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(UnityEngine.Object); t = t.BaseType)
		{
			BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
			members.InsertRange(0, t.GetFields(flags).Cast<MemberInfo>()
				.Concat(t.GetProperties(flags).Where(p => p.CanRead && p.GetIndexParameters().Length == 0)));
		}
		return members;
	}

	/// <summary>
	/// A getter that throws shows the exception's type in parentheses. Reflection wraps that
	/// exception, so the inner one is named when present.
	/// </summary>
	static string Value(Component component, MemberInfo member)
	{
		try
		{
			object value = member is FieldInfo ? ((FieldInfo)member).GetValue(component) : ((PropertyInfo)member).GetValue(component);
			return Format(value);
		}
		catch (Exception e)
		{
			return "(" + (e.InnerException ?? e).GetType().Name + ")";
		}
	}

	static string Format(object value)
	{
		return Format(value, true);
	}

	/// <summary>
	/// The Unity equality check also reports destroyed objects as null. GameObjects and components
	/// print as paths, floats and doubles print with up to three decimals (0.5 gives "0.5", 1/3
	/// gives "0.333"), and collections print in brackets. Objects whose ToString only returns their
	/// type name are expanded into their public fields and properties. Nested values are formatted
	/// with expand set to false, so expansion goes one level deep. Types such as Vector3 that
	/// override ToString print that string instead.
	/// </summary>
	static string Format(object value, bool expand)
	{
		if (value == null || (value is UnityEngine.Object && (UnityEngine.Object)value == null))
		{
			return "null";
		}
		if (value is GameObject)
		{
			return PathOf((GameObject)value);
		}
		if (value is Component)
		{
			return PathOf(((Component)value).gameObject);
		}
		if (value is UnityEngine.Object)
		{
			return ((UnityEngine.Object)value).name;
		}
		if (value is string)
		{
			return "\"" + value + "\"";
		}
		if (value is float)
		{
			return ((float)value).ToString("0.###", CultureInfo.InvariantCulture);
		}
		if (value is double)
		{
			return ((double)value).ToString("0.###", CultureInfo.InvariantCulture);
		}
		if (value is Color)
		{
			Color c = (Color)value;
			return "(" + string.Join(", ", new[] { c.r, c.g, c.b, c.a }.Select(f => Format(f))) + ")";
		}
		if (value is IEnumerable && !(value is string))
		{
			return "[" + string.Join(", ", ((IEnumerable)value).Cast<object>().Select(o => Format(o, expand))) + "]";
		}
		Type type = value.GetType();
		if (expand && !type.IsPrimitive && !type.IsEnum && !(value is Delegate) && value.ToString() == type.ToString())
		{
			BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;
			IEnumerable<string> fields = type.GetFields(flags).Select(f => f.Name + " " + Format(f.GetValue(value), false));
			IEnumerable<string> properties = type.GetProperties(flags).Where(p => p.GetIndexParameters().Length == 0)
				.Select(p => p.Name + " " + Format(p.GetValue(value), false));
			return "{" + string.Join(", ", fields.Concat(properties)) + "}";
		}
		return Convert.ToString(value, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Reads the file from the folder in PLAYERPREFS_DIR, or from "saves" when that variable is
	/// unset or empty. Lines with exactly three tab-separated fields print as "second = third"; any
	/// other line prints as it is.
	/// </summary>
	static void ShowPrefs()
	{
		string folder = Environment.GetEnvironmentVariable("PLAYERPREFS_DIR");
		string file = Path.Combine(string.IsNullOrEmpty(folder) ? "saves" : folder, "playerprefs.txt");
		if (!File.Exists(file))
		{
			Engine.Print("No saved data");
			return;
		}
		foreach (string line in File.ReadAllLines(file))
		{
			string[] parts = line.Split('\t');
			Engine.Print(parts.Length == 3 ? parts[1] + " = " + parts[2] : line);
		}
	}
	#endregion
}
