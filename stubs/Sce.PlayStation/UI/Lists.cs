// Stand-in for the PSM host's Sce.PlayStation.HighLevel.UI item lists (ListPanel, GridListPanel): items come from the caller's creator and updater.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Sce.PlayStation.HighLevel.UI
{
	public delegate ListPanelItem ListItemCreator();

	public delegate void ListItemUpdater(ListPanelItem item);

	public class ListPanelItem : Panel
	{
		public int Index { get; set; }
		public bool Pressable { get; set; }

		/// <summary>Set by the owning list: raises its SelectItemChanged with this item's Index.</summary>
		internal Action<int> Selected;

		public ListPanelItem()
		{
			Pressable = true;
		}
	}

	public class ListSection
	{
		public string Title { get; set; }
		public int ItemCount { get; set; }

		public ListSection(string title, int itemCount)
		{
			Title = title;
			ItemCount = itemCount;
		}
	}

	public class ListSectionCollection : IEnumerable<ListSection>
	{
		private readonly List<ListSection> sections = new List<ListSection>();

		public void Add(ListSection section)
		{
			sections.Add(section);
		}

		public IEnumerator<ListSection> GetEnumerator()
		{
			return sections.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return sections.GetEnumerator();
		}
	}

	/// <summary>
	/// A vertical list: once the creator, the updater and the sections are all set, it builds one item per row
	/// (Index set before the updater runs), stacked by the items' heights. Dragging scrolls it.
	/// </summary>
	public class ListPanel : Widget
	{
		private ListItemCreator creator;
		private ListItemUpdater updater;
		private ListSectionCollection sections;
		private float scrollY;
		private float contentHeight;

		public event EventHandler<ListPanelItemSelectChangedEventArgs> SelectItemChanged;

		/// <summary>
		/// ShowSection, ShowEmptySection, ShowItemBorder and ScrollBarVisibility are only stored in
		/// this stub and change nothing, since nothing is drawn here, while the PSM ListPanel uses
		/// them in what it draws on screen.
		/// </summary>
		public bool ShowSection { get; set; }
		public bool ShowEmptySection { get; set; }
		public bool ShowItemBorder { get; set; }
		public ScrollBarVisibility ScrollBarVisibility { get; set; }

		public ListSectionCollection Sections
		{
			get { return sections; }
			set
			{
				sections = value;
				buildItems();
			}
		}

		public void SetListItemCreator(ListItemCreator creator)
		{
			this.creator = creator;
			buildItems();
		}

		public void SetListItemUpdater(ListItemUpdater updater)
		{
			this.updater = updater;
			buildItems();
		}

		internal override float ChildOffsetY { get { return scrollY; } }
		internal override bool ClipsChildren { get { return true; } }

		internal override bool ScrollBy(float dx, float dy)
		{
			scrollY = Math.Min(0f, Math.Max(Math.Min(0f, Height - contentHeight), scrollY + dy));
			return true;
		}

		private void buildItems()
		{
			if (creator == null || updater == null || sections == null)
				return;
			foreach (Widget old in new List<Widget>(Children))
				old.Dispose();
			scrollY = 0f;
			contentHeight = 0f;
			int index = 0;
			foreach (ListSection section in sections)
			{
				for (int i = 0; i < section.ItemCount; i++)
				{
					ListPanelItem item = creator();
					item.Index = index++;
					item.SetPosition(0f, contentHeight);
					item.Selected = raiseSelect;
					AddChildLast(item);
					updater(item);
					contentHeight += item.Height;
				}
			}
		}

		private void raiseSelect(int index)
		{
			if (SelectItemChanged != null)
				SelectItemChanged(this, new ListPanelItemSelectChangedEventArgs(index));
		}
	}

	/// <summary>
	/// A grid of ItemCount items, built by StartItemRequest (Index set before the updater runs), rows filled left to
	/// right. Dragging scrolls it along its orientation.
	/// </summary>
	public class GridListPanel : Widget
	{
		private readonly GridListScrollOrientation orientation;
		private ListItemCreator creator;
		private ListItemUpdater updater;
		private float scrollX;
		private float scrollY;
		private float contentWidth;
		private float contentHeight;

		public event EventHandler<ListPanelItemSelectChangedEventArgs> SelectItemChanged;

		public GridListPanel(GridListScrollOrientation orientation)
		{
			this.orientation = orientation;
		}

		public float ItemWidth { get; set; }
		public float ItemHeight { get; set; }
		public float ItemHorizontalGap { get; set; }
		public float ItemVerticalGap { get; set; }
		public int ItemCount { get; set; }
		/// <summary>
		/// SnapScroll, ScrollBarVisibility and BackgroundColor are only stored in this stub and
		/// affect neither scrolling nor layout, unlike the PSM GridListPanel, which draws with
		/// them.
		/// </summary>
		public bool SnapScroll { get; set; }
		public ScrollBarVisibility ScrollBarVisibility { get; set; }
		public UIColor BackgroundColor { get; set; }

		public void SetListItemCreator(ListItemCreator creator)
		{
			this.creator = creator;
		}

		public void SetListItemUpdater(ListItemUpdater updater)
		{
			this.updater = updater;
		}

		internal override float ChildOffsetX { get { return scrollX; } }
		internal override float ChildOffsetY { get { return scrollY; } }
		internal override bool ClipsChildren { get { return true; } }

		internal override bool ScrollBy(float dx, float dy)
		{
			if (orientation == GridListScrollOrientation.Vertical)
				scrollY = Math.Min(0f, Math.Max(Math.Min(0f, Height - contentHeight), scrollY + dy));
			else
				scrollX = Math.Min(0f, Math.Max(Math.Min(0f, Width - contentWidth), scrollX + dx));
			return true;
		}

		public void StartItemRequest()
		{
			if (creator == null)
				return;
			foreach (Widget old in new List<Widget>(Children))
				old.Dispose();
			scrollX = 0f;
			scrollY = 0f;
			float cellWidth = ItemWidth + ItemHorizontalGap;
			float cellHeight = ItemHeight + ItemVerticalGap;
			// Vertical scrolling fills rows as wide as the panel; horizontal scrolling fills columns as tall as it.
			int perLine = orientation == GridListScrollOrientation.Vertical
				? Math.Max(1, (int)((Width + ItemHorizontalGap) / Math.Max(1f, cellWidth)))
				: Math.Max(1, (int)((Height + ItemVerticalGap) / Math.Max(1f, cellHeight)));
			for (int i = 0; i < ItemCount; i++)
			{
				int line = i / perLine;
				int place = i % perLine;
				ListPanelItem item = creator();
				item.Index = i;
				if (orientation == GridListScrollOrientation.Vertical)
					item.SetPosition(place * cellWidth, line * cellHeight);
				else
					item.SetPosition(line * cellWidth, place * cellHeight);
				item.Selected = raiseSelect;
				AddChildLast(item);
				if (updater != null)
					updater(item);
				contentWidth = Math.Max(contentWidth, item.X + ItemWidth);
				contentHeight = Math.Max(contentHeight, item.Y + ItemHeight);
			}
		}

		private void raiseSelect(int index)
		{
			if (SelectItemChanged != null)
				SelectItemChanged(this, new ListPanelItemSelectChangedEventArgs(index));
		}
	}
}
