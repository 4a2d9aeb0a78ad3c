/*
 * A WalkerBase subclass that adds no behaviour of its own.
 */
using UnityEngine;

public class PathWalker : WalkerBase
{
	
}
