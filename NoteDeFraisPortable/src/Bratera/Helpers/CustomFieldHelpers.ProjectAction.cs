/*
 * Builds the callback that shows or hides the project field for an item with custom fields. The
 * choice is made once, when the callback is built. Mission-order and virtual-card contexts use the
 * Xaml Forms variant, and all other contexts use the general one. In the unit-test context the
 * call runs synchronously with Wait instead of being awaited. Each returned delegate ignores its
 * context, element and mileage arguments and uses the values captured here; only visibility, the
 * reset flag, the view model and the dispatcher come from the call.
 */
using System;
using System.Collections.Generic;
using Bratera.Common;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Mobile;
using Bratera.Service;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Mobile.Utils;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.DB;

namespace Bratera.Helpers
{
	public static partial class CustomFieldHelpers
	{
		private static Action<bool, bool, NewItemContext<IView, IUIContext>, IWithCustomFields, MileageMobileHelpers, IViewModel, Action<Action>> GetShowOrHideProjectAction(IWithCustomFields elementWithCustomFields, NewItemContext<IView, IUIContext> context, MileageMobileHelpers mileage, Action<IWithCustomFields, Dictionary<Guid, CustomFieldValue>, bool> showOrHideRuleNotification)
		{
			// True only when a context is set and it is MissionOrder or VirtualCard; a null
			// context falls to the general path.
			bool TriggerShowOrHideProjectWhenUpdateCustomField = context.CustomFieldContext.HasValue
																 && (context.CustomFieldContext == CustomFieldContext.MissionOrder
																		 || context.CustomFieldContext == CustomFieldContext.VirtualCard);

			if (!ViewModel.IsUtContext())
			{
				if (!TriggerShowOrHideProjectWhenUpdateCustomField)
				{
					// An async lambda assigned to an Action, so the caller gets control back at
					// the first await and cannot wait for the project update to finish.
					return async (bool isVisible, bool shouldResetProject, NewItemContext<IView, IUIContext> newContext, IWithCustomFields newInvoice, MileageMobileHelpers newMileage, IViewModel viewModel, Action<Action> dispatch) =>
					{
						await ShowOrHideProject
						(
							isVisible,
							context,
							elementWithCustomFields,
							shouldResetProject,
							mileage,
							showOrHideRuleNotification,
							dispatch: dispatch,
							model: viewModel
						);
					};
				}
				else
				{
					return async (bool isVisible, bool shouldResetProject, NewItemContext<IView, IUIContext> newContext, IWithCustomFields newInvoice, MileageMobileHelpers newMileage, IViewModel viewModel, Action<Action> dispatch) =>
					{
						// The Xaml Forms variant always gets null in place of mileage, even when a
						// mileage helper was passed in.
						await ShowOrHideProjectForXamlForms
						(
							isVisible,
							context,
							elementWithCustomFields,
							shouldResetProject,
							null,
							showOrHideRuleNotification,
							dispatch,
							viewModel
						);
					};
				}
			}
			else if (TriggerShowOrHideProjectWhenUpdateCustomField)
			{
				return (bool isVisible, bool shouldResetProject, NewItemContext<IView, IUIContext> newContext, IWithCustomFields newInvoice, MileageMobileHelpers newMileage, IViewModel viewModel, Action<Action> dispatch) =>
						{
							ShowOrHideProjectForXamlForms
							(
								isVisible,
								context,
								elementWithCustomFields,
								shouldResetProject,
								null,
								showOrHideRuleNotification,
								dispatch,
								viewModel
							).Wait();
						};
			}
			else
			{
				return (bool isVisible, bool shouldResetProject, NewItemContext<IView, IUIContext> newContext, IWithCustomFields newInvoice, MileageMobileHelpers newMileage, IViewModel viewModel, Action<Action> dispatch) =>
						{
							ShowOrHideProject
							(
								isVisible,
								context,
								elementWithCustomFields,
								shouldResetProject,
								mileage,
								showOrHideRuleNotification,
								dispatch: dispatch,
								model: viewModel
							).Wait();
						};
			}
		}
	}
}
