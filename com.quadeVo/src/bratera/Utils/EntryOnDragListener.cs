/*
 * Provides one shared, lazily created drag listener whose OnDrag returns true for every event, so
 * each drag is accepted without any action.
 */
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using com.quadevo.bratera.Fragments;
using System;
using XamlForms;

namespace com.quadevo.bratera.Utils
{
	public class EntryOnDragListener : Java.Lang.Object, View.IOnDragListener
	{
		public static readonly Lazy<EntryOnDragListener> EntryDragListenerInstance = new Lazy<EntryOnDragListener>(() =>
		{
			return new EntryOnDragListener();
		});

		public bool OnDrag(View v, DragEvent e)
		{
			return true;
		}
	}
}
