using Bratera.Service.Common;
using NoteDeFraisPortable.Model;
using System;

namespace Bratera.Mobile
{
	/// <summary>
	/// View builder contract representing a generic type of view which support data binding
	/// </summary>
	public interface IView : IDisposable
	{
		#region Binding members

		/// <summary>
		/// Type of the view - for example Generic, TextBox...
		/// </summary>
		string Tag { get; set; }

		/// <summary>
		/// Parent of the view
		/// </summary>
		IDisposable Parent { get; }

		/// <summary>
		/// Each IsX check pairs with the ParseToX below it; call ParseToX only after its IsX
		/// returned true.
		/// </summary>
		bool IsITextBlock();

		/// <summary>
		/// The return type is spelled ITextBLock, with a capital L, so it must be written that way.
		/// </summary>
		ITextBLock ParseToITextBlock();
		bool IsIViewGroup();
		IViewGroup ParseToIViewGroup();
		bool IsITextBox();

		ITextBox ParseToITextBox();
		bool IsIDatePicker();
		IDatePicker ParseToIDatePicker();
		bool IsICheckBox();
		ICheckBox ParseToICheckBox();
		/// <summary>
		/// The spinner check and cast are generic, so T must be the same item type the spinner was
		/// built with.
		/// </summary>
		bool IsISpinner<T>() where T : class, IWithName;
		ISpinner<T> ParseToISpinner<T>() where T : class, IWithName;

		#endregion

		/// <summary>
		/// Change background to transparent
		/// </summary>
		void SetBackgroundTransparent();

		/// <summary>
		/// Get tag from an object given a specific key
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		string GetTag(int key);

		/// <summary>
		/// Set tag from an object given a specific key
		/// </summary>
		/// <param name="key"></param>
		/// <param name="tag"></param>
		void SetTag(int key, string tag);
		/// <summary>
		/// Remove this view from its parent
		/// </summary>
		void RemoveFromParent();
	}
}
