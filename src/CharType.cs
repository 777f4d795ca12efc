/*
 * Defines three internal enum members with explicit values 0, 1 and 2.
 */
using UnityEngine;

internal enum CharType
{
	World	= 0,
	Siliao	= 1,
	GM		= 2,
}
