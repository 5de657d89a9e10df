/*
 * Booking details for one trip expense. Expense type and booking state each appear twice, once as
 * raw text and once as an enum. The interface itself does not tie the two forms together.
 */
using System.Collections.Generic;
using NoteDeFraisPortable.Model;

namespace NoteDeFraisPortable.WebService.Api.Input.TravelIntegrationsInput;

public interface ITripBooking
{
	string? ExpenseId { get; set; }
	string? ExpenseTypeStr { get; set; }
	ExpenseTypeEnum ExpenseType { get; set; }
	string? BookingLink { get; set; }
	string? BookingStateStr { get; set; }
	BookingStateEnum BookingState { get; set; }
	List<OriginDestination>? OriginDestinations { get; set; }
	TripLocation? Location { get; set; }
	string? StarRating { get; set; }
	List<string>? RouteNumber { get; set; }
	TripVehicle Vehicle { get; set; }
	// Transportation segments have a pick up and a drop off 
	SegmentStep? PickUp { get; set; }
	SegmentStep? DropOff { get; set; }
}
