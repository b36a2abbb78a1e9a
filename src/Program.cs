using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: registers the three scenes, builds what is kept across them, loads Home, then plays
/// typed commands (click NAME, tap COL ROW, drag NAME COL ROW, key escape, wait SECONDS), each
/// followed by a second of play and the screen. While a dialog is open, its backdrop keeps the
/// pointer from what lies under it: only the top dialog's buttons are reached. Application.Quit
/// ends the program.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		Launch();
		Console.WriteLine(Screen());
		string line;
		while (!Host.quitRequested && (line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length > 0)
			{
				Console.WriteLine("> " + line.Trim());
				try
				{
					Console.WriteLine(Run(line));
				}
				catch (Exception e)
				{
					Console.WriteLine("cannot do that here: " + e.Message);
				}
			}
		}
	}

	/// <summary>Starts a run as a fresh launch of the app does, on the saved data there is.</summary>
	public static void Launch()
	{
		Host.Reset();
		GameState.LoadedLevelNode = null;
		CGameState.userAvatar = null;
		BaseController.ResetEnterCounts();
		Host.RegisterScene((int)Scene.HOME, Scenes.Home);
		Host.RegisterScene((int)Scene.LEVEL, Scenes.Map);
		Host.RegisterScene((int)Scene.GAME, Scenes.Game);
		Host.Build(Scenes.Kept);
		SceneManager.LoadScene((int)Scene.HOME);
		Host.Run(1f);
	}

	/// <summary>Plays one typed command and returns the screen after it.</summary>
	public static string Run(string command)
	{
		string[] words = command.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		switch (words[0])
		{
			case "click":
				Click(words[1]);
				break;
			case "tap":
				Tap(Cell(words[1], words[2]));
				break;
			case "drag":
				Drag(GameObject.Find(words[1]), Cell(words[2], words[3]));
				break;
			case "key":
				Host.PressKey(KeyCode.Escape);
				break;
			case "wait":
				Host.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
				break;
			default:
				return "unknown command: " + command;
		}
		Host.Run(1f);
		return Screen();
	}

	private static Vector3 Cell(string col, string row)
	{
		return Bravivio.Utils.GetWorldPosition(new Vector2(int.Parse(col), int.Parse(row)));
	}

	/// <summary>The open dialog on top, or null.</summary>
	private static Dialog TopDialog()
	{
		return DialogController.instance == null ? null : DialogController.instance.Current;
	}

	/// <summary>The active, interactable buttons and toggles; only the top dialog's while one is open.</summary>
	private static List<Selectable> Reachable()
	{
		Dialog top = TopDialog();
		return Host.Objects.Where(go => go.activeInHierarchy && (top == null || Within(go.transform, top.transform)))
			.Select(go => go.GetComponent<Selectable>()).Where(s => s != null && s.interactable).ToList();
	}

	private static bool Within(Transform t, Transform parent)
	{
		return t != null && (t == parent || Within(t.parent, parent));
	}

	/// <summary>Clicks the topmost reachable button of that name, or flips a toggle.</summary>
	private static void Click(string name)
	{
		GameObject target = Reachable().LastOrDefault(s => s.name == name)?.gameObject;
		Host.Send<Button>(target, button => button.onClick.Invoke());
		Host.Send<Toggle>(target, toggle => toggle.isOn = !toggle.isOn);
	}

	private static void Tap(Vector3 point)
	{
		if (TopDialog() != null)
		{
			return;
		}
		GameObject target = Host.PointerTarget<IPointerUpHandler>(point);
		PointerEventData data = new PointerEventData(point);
		Host.SetPointer(point, true);
		Host.Send<IPointerEnterHandler>(target, h => h.OnPointerEnter(data));
		Host.Send<IPointerDownHandler>(target, h => h.OnPointerDown(data));
		Host.SetPointer(point, false);
		Host.Send<IPointerUpHandler>(target, h => h.OnPointerUp(data));
		Host.Send<IPointerExitHandler>(target, h => h.OnPointerExit(data));
	}

	/// <summary>Drags an object from where it is to the point over ten frames.</summary>
	private static void Drag(GameObject target, Vector3 point)
	{
		if (TopDialog() != null)
		{
			return;
		}
		Vector3 from = target.transform.position;
		Host.SetPointer(from, true);
		Host.Send<IBeginDragHandler>(target, h => h.OnBeginDrag(new PointerEventData(from)));
		for (int i = 1; i <= 10; i++)
		{
			Vector3 position = Vector3.Lerp(from, point, i / 10f);
			Host.SetPointer(position, true);
			Host.Send<IDragHandler>(target, h => h.OnDrag(new PointerEventData(position)));
			Host.Frame();
		}
		Host.Send<IEndDragHandler>(target, h => h.OnEndDrag(new PointerEventData(point)));
		Host.SetPointer(point, false);
	}

	/// <summary>The visible board rows, top first, every active Text by name, the reachable buttons, the open dialogs.</summary>
	public static string Screen()
	{
		StringBuilder screen = new StringBuilder("scene " + (Scene)Host.activeScene + "\n");
		TileRegion region = Host.activeScene == (int)Scene.GAME ? TileRegion.instance : null;
		if (region != null)
		{
			for (int row = 8; row >= 0; row--)
			{
				screen.Append(row);
				for (int col = 0; col < 9; col++)
				{
					Tile tile = region.GetBox(new Vector2(col, row + region.NumRowBelow));
					screen.Append(' ').Append((tile == null ? "." : tile.type).PadRight(3));
				}
				screen.Append('\n');
			}
		}
		foreach (GameObject go in Host.Objects.Where(o => o.activeInHierarchy))
		{
			Text text = go.GetComponent<Text>();
			if (text != null && text.text.Length > 0)
			{
				screen.Append(go.name).Append(": ").Append(text.text).Append('\n');
			}
		}
		screen.Append("buttons: ").Append(string.Join(", ", Reachable().Select(s => s.name))).Append('\n');
		string dialogs = string.Join(", ", Host.Objects.Where(o => o.activeInHierarchy && o.GetComponent<Dialog>() != null).Select(o => o.name));
		return screen.Append("dialogs: ").Append(dialogs.Length > 0 ? dialogs : "none").ToString();
	}
}
