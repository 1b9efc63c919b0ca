/*
 * Lets one optional user type take over the drawing of entity table cells. Init does its work once
 * until Reset is called: it looks for implementations of BGRuntimeEntitiesTableCustomProcessorI
 * and creates the first one found. A failed creation is logged and leaves no processor. With no
 * processor, every hook returns false or does nothing, so the table draws its default cells.
 */
using System;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
	public static class BGRuntimeEntitiesTableCustomProcessor
	{
		private static bool inited;
		private static BGRuntimeEntitiesTableCustomProcessorI Processor;

		public static void Init()
		{
			if (inited) return;
			inited = true;
			var types = BGUtil.GetAllImplementations(typeof(BGRuntimeEntitiesTableCustomProcessorI));
			if (types == null || types.Count <= 0) return;
			try
			{
				// When there are several implementations, only the first in the returned list is
				// tried.
				Processor = Activator.CreateInstance(types[0]) as BGRuntimeEntitiesTableCustomProcessorI;
			}
			catch (Exception e)
			{
				Debug.Log("Can not create BGRuntimeEntitiesTableCustomProcessorI using type " + types[0].FullName);
				Debug.LogException(e);
			}
		}

		public static bool PreProcess(BGCellContext context)
		{
			if (Processor == null) return false;
			return Processor.PreProcess(context);
		}

		public static void PostProcess(BGCellContext context)
		{
			if (Processor == null) return;
			Processor.PostProcess(context);
		}

		public static void Reset()
		{
			inited    = false;
			Processor = null;
		}

		public static bool Edit(BGFieldCellContext context)
		{
			if (Processor == null) return false;
			return Processor.Edit(context);
		}
	}

	public class PreprocessContext
	{
		public GUIStyle style;
		public BGField field;
		public BGEntity entity;
	}
}
