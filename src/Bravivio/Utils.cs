/*
 * Static helpers for the tile board: they classify a Tile by its Box kind and by markers in its
 * type string, decide which tiles bombs, rockets and hammers clear, map grid positions to board
 * and world coordinates, load level JSON into GameState, and keep one-time flags in CPlayerPrefs.
 * Most Tile tests go through IsBox, which returns false for null or non-Box tiles. The ice tests
 * instead read tile.type. The position helpers read the shared TileRegion.instance, so that region
 * must already exist.
 */
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;
using UnityEngine;

namespace Bravivio {
	public class Utils {
		public static bool IsStone(Tile tile) {
			return IsBox (tile, Box.BoxType.Stone);
		}
		public static bool IsNormalBox(Tile tile) {
			return IsBox (tile, Box.BoxType.Normal);
		}
		public static bool IsNormalMasked(Tile tile) {
			// Both masked kinds count as one masked box.
			return IsBox (tile, Box.BoxType.NormalMasked) || IsBox (tile, Box.BoxType.NormalMasked2);
		}
		public static bool IsNormalLocked(Tile tile) {
			return IsBox (tile, Box.BoxType.NormalLocked);
		}
		public static bool IsBombBox(Tile tile) {
			// Bomb, key and rocket checks come in pairs split by ice: an iced Bomb passes
			// IsBombIced but not this test.
			return IsBox (tile, Box.BoxType.Bomb) && !IsIced (tile);
		}

		public static bool IsColorBombBox(Tile tile) {
			return IsBox (tile, Box.BoxType.ColorBomb) && !IsIced (tile);
		}
		public static bool IsNormalBox(Tile tile, string type) {
			// Compares the Tile's type string. The gift overload below compares colorType instead.
			return IsNormalBox (tile) && ((Box) tile).type == type;
		}
		public static bool IsGiftBox(Tile tile) {
			return IsBox (tile, Box.BoxType.Gift);
		}
		public static bool IsGiftBox(Tile tile, string type) {
			return IsGiftBox(tile) && ((Box) tile).colorType == type;
		}

		public static bool IsFixedBox(Tile tile) {
			// Stones and locked normal boxes. Together with wood, these are what IsAbleToUnlockIce
			// accepts.
			return IsStone (tile) || IsNormalLocked (tile);
		}
		public static bool IsAbleToUnlockIce(Tile tile) {
			return IsFixedBox (tile) || IsWood (tile);
		}

		public static bool IsKeyBox(Tile tile) {
			return IsBox (tile, Box.BoxType.Key) && !IsIced (tile);
		}
		public static bool IsKeyIced(Tile tile) {
			return IsBox (tile, Box.BoxType.Key) && IsIced (tile);
		}

		public static bool IsBombIced(Tile tile) {
			return IsBox (tile, Box.BoxType.Bomb) && IsIced (tile);
		}

		public static bool IsRocketIced(Tile tile) {
			return IsBox (tile, Box.BoxType.Rocket2) && IsIced (tile);
		}
		public static bool IsRocket2(Tile tile) {
			return IsBox (tile, Box.BoxType.Rocket2) && !IsIced (tile);
		}



		public static bool IsWood(Tile tile) {
			return IsBox (tile, Box.BoxType.Wood);
		}
		public static bool IsCage(Tile tile) {
			return IsBox (tile, Box.BoxType.Cage);
		}
		public static bool IsCageWithPet(Tile tile) {
			return IsBox (tile, Box.BoxType.CageWithPet);
		}
		/// <summary>
		/// The is-test makes this false for a null tile, so callers need no null check.
		/// </summary>
		public static bool IsBox (Tile tile, Box.BoxType boxType) {
			return tile is Box && ((Box) tile).boxType == boxType;
		}
		public static string GetColorType(Tile tile) {
			if (tile is Box) {
				return ((Box)tile).colorType;
			}
			return null;
		}
		public static bool IsColorBox(Tile box) {
			// True for any Box whose colorType is set, whatever its boxType.
			return GetColorType (box) != null;
		}
		public static bool IsColorBox(Tile box, string type) {
			string colorType = GetColorType (box);
			return colorType != null && colorType == type;
		}
		public static bool IsExplodedByBomb(Tile tile) {
			// Null tiles, stones, pets, locked normal boxes, non-iced keys and tiles already
			// marked MustRemove are excluded. An iced key passes, because IsKeyBox excludes iced
			// tiles. Rockets use this same rule.
			return tile != null && !IsStone (tile) && !(tile is Pet)
				&& !IsNormalLocked(tile) && !IsKeyBox(tile) && !(tile.mark == Tile.Mark.MustRemove);
		}
		public static bool IsExplodeByHammer(Tile tile) {
			// Only a plain Cage is listed, not a cage with a pet. IsIced matches any tile whose
			// type string holds the ice marker.
			return IsNormalBox (tile) || IsWood (tile) || IsIced (tile) || IsCage (tile);
		}
		public static bool IsExplodedByRocket(Tile tile) {
			return IsExplodedByBomb (tile);
		}
		public static bool MustBeUnlock(Tile tile) {
			return IsCageWithPet (tile) || IsIced (tile);
		}
		public static void LoadLevelJson (int level) {
			// A missing level file (null content) falls back to level 1, so an out-of-range level
			// number still loads a board.
			string content = CUtils.ReadFileContent ("Levels/level_" + level);
			if (content == null) {
				content = CUtils.ReadFileContent ("Levels/level_1");
			}
			GameState.LoadedLevelNode = JSON.Parse (content);
		}
		public static bool IsMatchToChoose(Tile tile1, Tile tile2) {
			// Normal boxes match on type and gifts on colorType, so a normal "2" matches a gift
			// whose colorType is "2". Other tiles get the distinct placeholders "other1" and
			// "other2", so two such tiles never match each other.
			string type1 = IsNormalBox (tile1) ? tile1.type : (IsGiftBox (tile1) ? ((Box) tile1).colorType : "other1");
			string type2 = IsNormalBox (tile2) ? tile2.type : (IsGiftBox (tile2) ? ((Box) tile2).colorType : "other2");
			return type1 == type2;
		}

		public static bool IsNormalMasked(string itemType) {
			// Single-character codes are plain boxes, so a modifier code needs at least two
			// characters.
			if (itemType.Length < 2) {
				return false;
			}
			// The first character, turned into a one-character string, must be a plain color code
			// 0–4.
			return itemType.IndexOf (Constants.MASK) != -1 && IsNormalBox (itemType [0] + ""); // one of 01234
		}

		public static bool IsIced(string itemType) {
			if (itemType.Length < 2) {
				return false;
			}
			return itemType.IndexOf (Constants.ICE) != -1;
		}
		public static bool IsCageWithPet (string itemType) {
			return itemType == "cp";
		}
		public static bool IsIced(Tile tile) {
			// A null tile gives false; otherwise the type string is scanned for the ice marker.
			return tile != null && IsIced (tile.type);
		}
		public static bool IsNormalLocked(string itemType) {
			if (itemType.Length < 2) {
				return false;
			}
			return itemType.IndexOf (Constants.LOCK) != -1 && IsNormalBox (itemType [0] + ""); // one of 01234
		}
		public static  bool IsNormalBox (string itemType) {
			// Only the five single-digit codes "0" to "4" count as plain boxes; for example, "5"
			// and "01" do not.
			if (itemType.Length != 1) {
				return false;
			}
			return itemType == "0" 
				|| itemType == "1" 
				|| itemType == "2" 
				|| itemType == "3" 
				|| itemType =="4";
		}
		public static List<Vector2> GetPositions(List<Tile> boxes) {
			return boxes.Select (x => x.position).ToList ();
		}
		public static List<Vector2> GetBoardPositions(List<Tile> boxes) {
			return boxes.Select(x => x.boardPosition).ToList ();
		}
		public static Vector2 GetBoardPosition(Vector2 position) {
			// Removes the rows below the board: with NumRowBelow 2, (3,5) becomes (3,3).
			return position - TileRegion.instance.NumRowBelow * Vector2.up;
		}
		public static List<Vector2> GetBoardPositions(List<Vector2> positions) {
			List<Vector2> boardPositions = new List<Vector2> ();
			foreach (Vector2 pos in positions) {
				boardPositions.Add (GetBoardPosition (pos));
			}
			return boardPositions;
		}
		public static Vector3 GetWorldPosition(Vector2 position) {
			// GetAnchoredPosition gives a point in the region's local space, which TransformPoint
			// converts to world space.
			return TileRegion.instance.transform.TransformPoint (TileRegion.instance.GetAnchoredPosition (position));
		}
		public static List<Vector3> GetWorldPositions(List<Vector2> positions) {
			List<Vector3> worldPositions = new List<Vector3> ();
			foreach (Vector2 pos in positions) {
				worldPositions.Add (GetWorldPosition (pos));
			}
			return worldPositions;
		}
		public static List<Vector3> GetWorldPositions(List<Tile> tiles) {
			// Unlike the Vector2 overload, this reads each tile's current transform, so a moving
			// tile gives where it is right now.
			return tiles.Select (x => x.transform.position).ToList ();
		}
		public static int GetDropEffect() {
			return CPlayerPrefs.GetInt ("drop_effect");
		}
		public static void SetDropEffect(int value) {
			CPlayerPrefs.SetInt ("drop_effect", value);
		}

		/// <summary>
		/// Determines whether this instance is showed touch guide.
		/// </summary>
		/// <returns><c>true</c> if this instance is showed touch guide; otherwise, <c>false</c>.</returns>
		public static bool IsShowedTouchGuide() {
			// These helpers only ever set guide flags to true; nothing here clears them.
			return CPlayerPrefs.GetBool ("touch_guide", false);
		}
		/// <summary>
		/// Sets the showed touch guide.
		/// </summary>
		public static void SetShowedTouchGuide() {
			CPlayerPrefs.SetBool ("touch_guide", true);
		}
		/// <summary>
		/// Determines whether this instance is showed rocket guide.
		/// </summary>
		/// <returns><c>true</c> if this instance is showed rocket guide; otherwise, <c>false</c>.</returns>
		public static bool IsShowedRocketGuide() {
			return CPlayerPrefs.GetBool ("rocket_guide", false);
		}
		/// <summary>
		/// Sets the showed rocket guide.
		/// </summary>
		public static void SetShowedRocketGuide() {
			CPlayerPrefs.SetBool ("rocket_guide", true);
		}

		/// <summary>
		/// Determines whether this instance is showed booster guide.
		/// </summary>
		/// <returns><c>true</c> if this instance is showed booster guide; otherwise, <c>false</c>.</returns>
		public static bool IsShowedBoosterGuide(int index) {
			// Each booster index has its own key; for example, index 2 uses "booster_guide_2".
			return CPlayerPrefs.GetBool ("booster_guide_" + index, false);
		}
		/// <summary>
		/// Sets the showed booster guide.
		/// </summary>
		public static void SetShowedBoosterGuide(int index) {
			CPlayerPrefs.SetBool ("booster_guide_" + index, true);
		}

		/// <summary>
		/// Loads the photo.
		/// </summary>
		/// <param name="photo">Photo.</param>
		/// <param name="url">URL.</param>
		/// <param name="isMine">If set to <c>true</c> is mine.</param>
		public static void LoadPhoto(Photo photo, string url, bool isMine = false) {
			// A null or empty url leaves the photo untouched. Otherwise both its size and real
			// size are set to 100 by 100 before loading.
			if (!string.IsNullOrEmpty (url)) {
				photo.url = url;
				photo.SetSize (100, 100);
				photo.SetRealSize (100, 100);
				photo.Load ();
			}
		}
		/// <summary>
		/// Marks the tiles.
		/// </summary>
		/// <param name="tiles">Tiles.</param>
		/// <param name="mark">Mark.</param>
		public static void MarkTiles (List<Tile> tiles,  Tile.Mark mark) {
			foreach (Tile tile in tiles) {
				// Overwrites any earlier mark. Marking tiles MustRemove makes IsExplodedByBomb and
				// IsExplodedByRocket skip them.
				tile.mark = mark;
			}
		}
	}
}
