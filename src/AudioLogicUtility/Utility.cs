/*
 * Builds a debug text report of Mono heap and Unity memory figures.
 */
using UnityEngine;

namespace AudioLogicUtility
{
	public class Utility
	{
		public Utility()
		{

		}
		/// <summary>
		/// Returns five "name: value" lines joined by newlines, with each value read from
		/// UnityEngine.Profiler at the time of the call.
		/// </summary>
		public static string Profile()
		{
			var sb = new System.Text.StringBuilder();
			sb.Append("MonoHeapSize: ");
			sb.Append(Profiler.GetMonoHeapSize());

			sb.Append("\nMonoUsedSize: ");
			sb.Append(Profiler.GetMonoUsedSize());

			sb.Append("\nTotalAllocatedMemory: ");
			sb.Append(Profiler.GetTotalAllocatedMemory());

			sb.Append("\nTotalReservedMemory: ");
			sb.Append(Profiler.GetTotalReservedMemory());

			sb.Append("\nTotalUnusedReservedMemory: ");
			sb.Append(Profiler.GetTotalUnusedReservedMemory());

			return sb.ToString();
		}
	}
}
