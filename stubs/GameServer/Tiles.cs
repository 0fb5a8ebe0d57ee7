// Stand-in game server: tile rules of the xueliu table (wall, hands, win and claim checks).
// Tile values: 1-9, 17-25, 33-41; the colour is value >> 4, the rank value & 15.
using System;
using System.Collections.Generic;

public static class Tiles {
	public const int Peng = 8, Gang = 32, Hu = 64;

	/// <summary>108 tiles: three colours, nine ranks, four of each, shuffled with the table's random.</summary>
	public static List<byte> Wall(Random rnd) {
		List<byte> wall = new List<byte>();
		for (int c = 0; c < 3; c++)
			for (int r = 1; r <= 9; r++)
				for (int k = 0; k < 4; k++)
					wall.Add((byte)(c * 16 + r));
		for (int i = wall.Count - 1; i > 0; i--) {
			int j = rnd.Next(i + 1);
			byte t = wall[i]; wall[i] = wall[j]; wall[j] = t;
		}
		return wall;
	}

	public static int Count(List<byte> hand, int tile) {
		int n = 0;
		foreach (byte t in hand)
			if (t == tile) n++;
		return n;
	}

	/// <summary>Win: the concealed tiles make sets and one pair, and hand plus melds hold at most two colours.</summary>
	public static bool CanHu(List<byte> hand, List<Meld> melds) {
		if (hand.Count % 3 != 2 || Colours(hand, melds) > 2)
			return false;
		int[] n = Counts(hand);
		for (int p = 0; p < n.Length; p++) {
			if (n[p] < 2) continue;
			n[p] -= 2;
			bool ok = Sets(n, false);
			n[p] += 2;
			if (ok) return true;
		}
		return false;
	}

	/// <summary>Win kind as the client plays it: 256 plain, 768 all triplets, 1536 one colour, 2304 both.</summary>
	public static ushort Kind(List<byte> hand, List<Meld> melds) {
		bool pungs = false;
		int[] n = Counts(hand);
		for (int p = 0; p < n.Length && !pungs; p++) {
			if (n[p] < 2) continue;
			n[p] -= 2;
			pungs = Sets(n, true);
			n[p] += 2;
		}
		bool one = Colours(hand, melds) == 1;
		return (ushort)(one ? (pungs ? 2304 : 1536) : (pungs ? 768 : 256));
	}

	/// <summary>Score factor of a win kind.</summary>
	public static int Fan(ushort kind) {
		return kind == 2304 ? 8 : kind == 1536 ? 4 : kind == 768 ? 2 : 1;
	}

	static int[] Counts(List<byte> hand) {
		int[] n = new int[42];
		foreach (byte t in hand) n[t]++;
		return n;
	}

	static int Colours(List<byte> hand, List<Meld> melds) {
		int mask = 0;
		foreach (byte t in hand) mask |= 1 << (t >> 4);
		foreach (Meld m in melds) mask |= 1 << (m.Tile >> 4);
		int c = 0;
		for (; mask != 0; mask >>= 1) c += mask & 1;
		return c;
	}

	// Removes sets from the lowest tile up: a triplet, or (unless pungsOnly) a run of three.
	static bool Sets(int[] n, bool pungsOnly) {
		int i = 1;
		while (i < n.Length && n[i] == 0) i++;
		if (i >= n.Length) return true;
		if (n[i] >= 3) {
			n[i] -= 3;
			bool ok = Sets(n, pungsOnly);
			n[i] += 3;
			if (ok) return true;
		}
		if (!pungsOnly && (i & 15) <= 7 && n[i + 1] > 0 && n[i + 2] > 0) {
			n[i]--; n[i + 1]--; n[i + 2]--;
			bool ok = Sets(n, pungsOnly);
			n[i]++; n[i + 1]++; n[i + 2]++;
			if (ok) return true;
		}
		return false;
	}

	/// <summary>The first tile held four times, or 0.</summary>
	public static byte Four(List<byte> hand) {
		foreach (byte t in hand)
			if (Count(hand, t) == 4) return t;
		return 0;
	}

	/// <summary>A held tile that matches a peng (an added gang), or 0.</summary>
	public static byte Added(List<byte> hand, List<Meld> melds) {
		foreach (Meld m in melds)
			if (m.Kind == Peng && hand.Contains(m.Tile)) return m.Tile;
		return 0;
	}

	/// <summary>
	/// A bot's discard: the tile with the fewest partners (the same tile counts 3, a neighbour
	/// within two ranks 1); while it holds three colours, only tiles of the colour it holds least.
	/// </summary>
	public static byte BotDiscard(List<byte> hand) {
		int[] n = new int[3];
		foreach (byte t in hand) n[t >> 4]++;
		int least = n[0] > 0 && n[1] > 0 && n[2] > 0 ? (n[0] <= n[1] && n[0] <= n[2] ? 0 : n[1] <= n[2] ? 1 : 2) : -1;
		byte best = hand[hand.Count - 1];
		int bestScore = int.MaxValue;
		for (int i = hand.Count - 1; i >= 0; i--) {
			int score = least >= 0 && hand[i] >> 4 != least ? 100 : 0;
			for (int k = 0; k < hand.Count; k++)
				if (k != i) score += hand[k] == hand[i] ? 3 : Math.Abs(hand[k] - hand[i]) <= 2 ? 1 : 0;
			if (score < bestScore) {
				best = hand[i];
				bestScore = score;
			}
		}
		return best;
	}

	/// <summary>
	/// The three tiles to exchange, chosen as the client's own automatic pick does: the colour with
	/// fewest tiles among those with three or more, the first three of it in hand order.
	/// </summary>
	public static byte[] PickThree(List<byte> hand) {
		int[] n = new int[3];
		foreach (byte t in hand) n[t >> 4]++;
		int a = n[0], b = n[1], c = n[2], pick;
		if (a > 2 && b > 2 && c > 2)
			pick = a <= b && a <= c ? 0 : b <= a && b < c ? 1 : 2;
		else if (a < 3 && b > 2 && c > 2)
			pick = b <= c ? 1 : 2;
		else if (b < 3 && a > 2 && c > 2)
			pick = a <= c ? 0 : 2;
		else if (c < 3 && a > 2 && b > 2)
			pick = a <= b ? 0 : 1;
		else
			pick = a > 3 ? 0 : b > 3 ? 1 : 2;
		List<byte> three = hand.FindAll(t => t >> 4 == pick);
		return three.GetRange(0, 3).ToArray();
	}

	/// <summary>
	/// Where chair c's three tiles go for the exchange die's point: 1-2 counter-clockwise (to the
	/// next player, the right-hand seat c+3), 5-6 clockwise (to the left-hand seat c+1), 3-4 opposite.
	/// </summary>
	public static int Target(int c, int point) {
		return (c + (point <= 2 ? 3 : point >= 5 ? 1 : 2)) % 4;
	}
}

/// <summary>A peng or gang: kind 8 or 32, the tile, who gave it (the owner for a concealed gang).</summary>
public class Meld {
	public byte Kind;
	public byte Tile;
	public int From;
	public Meld(byte kind, byte tile, int from) { Kind = kind; Tile = tile; From = from; }
}
