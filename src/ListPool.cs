/*
 * Shares one pool of List<T> instances per element type; the pool's release action clears each
 * list as it is returned, so a list must not be used after Release.
 */
using System.Collections.Generic;
using UnityEngine.Events;

internal static class ListPool<T>
{
    // Object pool to avoid allocations.
	private static readonly ObjectPool<List<T>> s_ListPool = new ObjectPool<List<T>>(null, l => l.Clear());

	public static List<T> Get()
	{
		return s_ListPool.Get();
	}

	public static void Release(List<T> toRelease)
	{
		s_ListPool.Release(toRelease);
	}

}
