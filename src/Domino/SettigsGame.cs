/*
 * Holds the fixed, ordered list of game-variant keys, so a variant can be referred to by its
 * position.
 */
using UnityEngine;

namespace Domino
{
	public static class SettigsGame
	{
		public static readonly string[] nameGameKey = new string[] {
			"draw",
			"block",
			"muggins",
			"goat",
			"sea_goat",
			"donkey",
			"bergen",
			"cross",
			"chchv",
			"mexican" };
	}
}
