/*
 * Lists the sign-in providers an account can have, with zero meaning none.
 */
using Logic.Domino;

namespace Logic.Domino
{
	public enum AuthType
	{
		None = 0,
		VK = 1,
		FB = 2,
		GPGS = 3,
		TW = 4
	}
}
