/*
 * Caches the filtered and sorted row list for one table and rebuilds it only when it is marked
 * dirty. A Meta change, a filter's OnChange event or a repository change sets the flag. Provide
 * then refetches every entity, runs the filters that need no sorted input, sorts, and runs the
 * rest. The same list instance is cleared and refilled on each rebuild, so callers holding it see
 * it change.
 */
using System;
using System.Collections.Generic;

namespace BansheeGz.BGDatabase
{
	public class BGRuntimeEntityCachedProvider
	{
		private BGMetaEntity meta;
		private readonly BGRuntimeEntitySorterI sorter;

		public BGMetaEntity Meta
		{
			get => meta;
			set
			{
				meta  = value;
				dirty = true;
			}
		}

		private readonly List<BGEntity> result = new List<BGEntity>();
		private readonly List<BGRuntimeEntityFilterI> filters = new List<BGRuntimeEntityFilterI>();
		private readonly List<BGRuntimeEntityFilterI> filtersAfterSort = new List<BGRuntimeEntityFilterI>();

		private bool dirty = true;


		public BGRuntimeEntityCachedProvider(BGRuntimeEntitySorterI sorter, params BGRuntimeEntityFilterI[] entityFilters)
		{
			this.sorter = sorter;
			//init filters
			if (entityFilters != null)
				foreach (var filter in entityFilters)
				{
					Add(filter);
					filter.OnChange += FilterChanged;
				}

			//hook onAnyChange
			BGRepo.I.Events.OnAnyChange += AnyChange;
		}

		public void Add(BGRuntimeEntityFilterI filter)
		{
			if (filter.RequireSortedList) filtersAfterSort.Add(filter);
			else filters.Add(filter);
		}

		private void FilterChanged()
		{
			dirty = true;
		}

		private void AnyChange(object sender, BGEventArgsAnyChange e)
		{
			FilterChanged();
		}

		private void Update()
		{
			dirty = false;
			result.Clear();
			// With no table set, the result stays empty.
			if (meta == null) return;
			//fetch entities
			meta.FindEntities(null, result);

			//fetch work
			foreach (var filter in filters) filter.Filter(result);

			sorter.Sort(result);

			foreach (var filter in filtersAfterSort) filter.Filter(result);
		}


		public List<BGEntity> Provide()
		{
			if (dirty) Update();
			return result;
		}
	}
}
