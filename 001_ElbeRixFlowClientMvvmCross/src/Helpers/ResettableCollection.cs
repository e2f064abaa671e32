/*
 * Extends ObservableCollection with bulk operations that change the inner Items list directly, so
 * the base class raises no per-item events. Each then raises one CollectionChanged event for the
 * whole batch, with Count and Item[] property changes where they are sent. AddRange and Reset
 * share a private AddRange that chooses between an Add and a Reset event. Replace and RemoveRange
 * locate their block by its first item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Linq;

namespace ElbeRix.Flow.Client.MvvmCross.Helpers
{
	public class ResettableCollection<T> : ObservableCollection<T>
	{
		public ResettableCollection()
		{

		}

		public ResettableCollection(IEnumerable<T> collection) : base(collection)
		{

		}

		public ResettableCollection(List<T> list) : base(list)
		{

		}

		public void AddRange(IEnumerable<T> range)
		{
			AddRange(range, false);
		}

		/// <summary>
		/// Adds all items, then raises one event: Reset when doReset is set, otherwise Add with the
		/// new items at their start index. With 3 existing items and 2 new ones, the Add event
		/// lists both at index 3; a single new item is reported alone, read back through Last. An
		/// empty range raises only a Reset, and only when doReset is set.
		/// </summary>
		private void AddRange(IEnumerable<T> range, bool doReset)
		{
			int beginNewItemsAt = Items.Count;
			int newItemsCount = 0;
			var newItems = range.ToList();
			foreach (var item in newItems)
			{
				Items.Add(item);
				newItemsCount++;
			}

			if (newItemsCount > 0)
			{
				OnPropertyChanged(new PropertyChangedEventArgs("Count"));
				OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
				if (newItemsCount == 1)
				{
					if (doReset)
						OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
					else
						OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, this.Last(), beginNewItemsAt));
				}
				else
				{
					if (doReset)
					{
						OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
					}
					else
					{
						OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, newItems, beginNewItemsAt));
					}
				}
			}
			else
			{
				if (doReset)
				{
					OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
				}
			}
		}

		public void InsertRange(IEnumerable<T> range, int startPosition)
		{
			// Taken as a list once, so the event lists the items rather than the sequence as one item.
			var items = range.ToList();
			int currentPosition = startPosition;
			foreach (var rangeItem in items)
			{
				Items.Insert(currentPosition, rangeItem);
				currentPosition++;
			}
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, items, startPosition));
		}

		/// <summary>
		/// Replases old range with new range.
		/// </summary>
		/// <param name="range">Old elements range to be removed.</param>
		/// <param name="newRange">New elements range to be added.</param>
		public void Replace(IEnumerable<T> range, IEnumerable<T> newRange)
		{
			//get array to be reusable multiple times.
			range = range.ToArray();
			newRange = newRange.ToArray();

			if (!newRange.Any())
			{
				RemoveRange(range, false);
				return;
			}

			// The new items go where the first old item was, and the old block is assumed to
			// continue from there. For [a,b,c,d] with range [b,c] and newRange [x]: the index is
			// 1, two removals give [a,d], and the insert gives [a,x,d].
			var insertAtPosition = IndexOf(range.First());

			for (int i = 0; i < range.Count(); i++)
			{
				Items.RemoveAt (insertAtPosition);
			}

		    var currPosition = insertAtPosition;
			foreach (var item in newRange)
			{
				Items.Insert(currPosition++, item);
			}

			// Count changes only when the lengths differ, as with 4 items becoming 3 in the
			// example above.
			if (range.Count () != newRange.Count ())
			{
				OnPropertyChanged (new PropertyChangedEventArgs ("Count"));
			}

			OnPropertyChanged (new PropertyChangedEventArgs ("Item[]"));
			OnCollectionChanged (new NotifyCollectionChangedEventArgs (NotifyCollectionChangedAction.Replace, newRange.ToList (), range.ToList (), insertAtPosition));
		}

		/// <summary>
		/// Clears without an event, then AddRange always raises Reset, even for an empty range, so
		/// bound views drop the old items.
		/// </summary>
		public void Reset(IEnumerable<T> range)
		{
			Items.Clear();
			AddRange(range, true);
		}

		/// <summary>
		/// Removes the range of <see cref="T"></see> objects from the list.
		/// </summary>
		/// <param name="range">Range.</param>
		/// <param name="doReset">Whether not not the view should reset its data. TRUE is good to use when
		/// expecting more than one item to be removed </param>
		public void RemoveRange(IEnumerable<T> range, bool doReset = true)
		{
			var items = range.ToList();
			// This index is taken before any removal, and the first item's position is reported as
			// the start of the removed block.
			var firstItemIndex = Items.IndexOf(items.FirstOrDefault());
			foreach (var item in items)
			{
				Items.Remove(item);
			}

			NotifyCollectionChangedEventArgs args;

			if (doReset)
			{
				args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
			}
			else
			{
				args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, items, firstItemIndex);
			}
			OnCollectionChanged(args);
		}

		public void NotifyReset()
		{
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
		}
	}
}
