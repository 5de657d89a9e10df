/*
 * Defines the data contract for a booking sent by a travel integration, along with its price,
 * legs, segments, vehicles and locations. Enums and dates arrive as strings and are kept that way;
 * read-only derived properties turn them into typed values on each read, and their setters discard
 * anything assigned. GetStartDate, GetEndDate, GetBookingLabel and GetDestination all branch on
 * the derived ExpenseType and walk OriginDestinations through the private first and last segment
 * helpers. City names come from SegmentStep to TripLocation to Address, falling back from city to
 * codes to country to the location name.
 */
using Bratera.Foundations.DotNetExtensions;
using NoteDeFraisPortable.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService.Api.Input.TravelIntegrationsInput
{
    /// <summary>
    /// Marks ExpenseId, ExpenseType, State and Price as required members of the contract; the other
    /// members may be absent and then stay null.
    /// </summary>
    [DataContract(Namespace = "")]
    public class TripBooking : ITripBooking
    {
        [DataMember(IsRequired = true)]
        [Description("Unique identifier of the booking.")]
        public string ExpenseId { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Label of the booking.")]
        public string Label { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Direct link to the booking.")]
        public string BookingLink { get; set; }

        [DataMember(Name = "ExpenseType", IsRequired = true)]
        [Description("Type of the booking. Can be: HOTEL, TRAIN, FLIGHT, CAR, GROUND (for taxi or bus).")]
        public string ExpenseTypeStr { get; set; }

        /// <summary>
        /// Upper-cases ExpenseTypeStr with the invariant culture first, so hotel and Hotel both
        /// give Hotel. GROUND and any unrecognised text both give BusOrTaxi, so unknown text is
        /// treated as a ground trip rather than rejected. A null ExpenseTypeStr throws, because
        /// ToUpperInvariant is called on it.
        /// </summary>
        public ExpenseTypeEnum ExpenseType
        {
            get
            {
                switch (ExpenseTypeStr.ToUpperInvariant())
                {
                    case "HOTEL":
                        return ExpenseTypeEnum.Hotel;
                    case "TRAIN":
                        return ExpenseTypeEnum.Train;
                    case "FLIGHT":
                        return ExpenseTypeEnum.Flight;
                    case "FEE":
                        return ExpenseTypeEnum.Fee;
                    case "CAR":
                        return ExpenseTypeEnum.Car;
                    case "GROUND":
                        return ExpenseTypeEnum.BusOrTaxi;
                    default:
                        return ExpenseTypeEnum.BusOrTaxi;
                }
            }
            // Assigned values are dropped; the type is always derived from ExpenseTypeStr.
            set { }
        }

        [DataMember(Name = "State", IsRequired = true)]
        [Description("State of the booking. Can be: PENDING, BOOKED, CANCELLED.")]
        public string BookingStateStr { get; set; }

        /// <summary>
        /// Unlike ExpenseType this match is case-sensitive: booked, any unknown text or null all
        /// fall to Pending.
        /// </summary>
        public BookingStateEnum BookingState
        {
            get
            {
                switch (BookingStateStr)
                {
                    case "PENDING":
                        return BookingStateEnum.Pending;
                    case "BOOKED":
                        return BookingStateEnum.Booked;
                    case "CANCELLED":
                        return BookingStateEnum.Cancelled;
                    default:
                        return BookingStateEnum.Pending;
                }
            }
            set { }
        }

        [DataMember(IsRequired = true)]
        [Description("Price of the booking.")]
        public Price Price { get; set; }

        [DataMember(IsRequired = false)]
        [Description("List of origin destinations that compose the trip. This is required for flight, taxi or bus bookings.")]
        public List<OriginDestination> OriginDestinations { get; set; }

        [DataMember(IsRequired = false)]
        [Description("List of route numbers of the trip.")]
        public List<string> RouteNumber { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Vehicle of the trip for car bookings.")]
        public TripVehicle Vehicle { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Pickup segment of the booking. Specified for car bookings.")]
        public SegmentStep PickUp { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Dropoff segment of the booking. Specified for car bookings.")]
        public SegmentStep DropOff { get; set; }

        [DataMember(Name = "CheckIn", IsRequired = false)]
        [Description("Checkin date. This is required for hotel bookings.")]
        public string CheckInStr { get; set; }

        /// <summary>
        /// Parses CheckInStr with DateTime.TryParse under the current culture; null or unparseable
        /// text yields DateTime.MinValue instead of an error, and a text without a time gives
        /// midnight.
        /// </summary>
        public DateTime CheckInValue
        {
            get
            {
                DateTime.TryParse(CheckInStr, out var result);
                return result;
            }
            set { }
        }

        [DataMember(Name = "CheckOut", IsRequired = false)]
        [Description("Checkout date. This is required for hotel bookings.")]
        public string CheckOutStr { get; set; }

        /// <summary>
        /// Same parsing rules as CheckInValue, applied to CheckOutStr.
        /// </summary>
        public DateTime CheckOutValue
        {
            get
            {
                DateTime.TryParse(CheckOutStr, out var result);
                return result;
            }
            set { }
        }

        [DataMember(IsRequired = false)]
        [Description("Hotel booking location. This is required for hotel bookings.")]
        public TripLocation Location { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Hotel booking star rating.")]
        public string StarRating { get; set; }

        /// <summary>
        /// Flight, train and bus or taxi use the departure of the first segment across all legs, so
        /// they need at least one leg with segments; car needs PickUp. Hotel adds two hours to the
        /// parsed check-in, so a date-only check-in at midnight becomes 02:00, and a missing
        /// check-in gives MinValue plus two hours. Fee falls through to the current UTC time.
        /// </summary>
        public DateTime GetStartDate()
        {
            switch (ExpenseType)
            {
                case ExpenseTypeEnum.Flight:
                case ExpenseTypeEnum.Train:
                case ExpenseTypeEnum.BusOrTaxi:
                    return GetFirstSegment().Departure.DateTimeValue;
                case ExpenseTypeEnum.Hotel:
                    return CheckInValue.AddHours(2);
                case ExpenseTypeEnum.Car:
                    return PickUp.DateTimeValue;

            }
            return DateTime.UtcNow;
        }

        /// <summary>
        /// Mirrors GetStartDate: transport types take the arrival of the last segment of the last
        /// leg that has segments, so a return trip ends at the return arrival, hotel adds two hours
        /// to check-out, car uses DropOff, and fee returns the current UTC time.
        /// </summary>
        public DateTime GetEndDate()
        {
            switch (ExpenseType)
            {
                case ExpenseTypeEnum.Flight:
                case ExpenseTypeEnum.Train:
                case ExpenseTypeEnum.BusOrTaxi:
                    return GetLastSegment().Arrival.DateTimeValue;
                case ExpenseTypeEnum.Hotel:
                    return CheckOutValue.AddHours(2);
                case ExpenseTypeEnum.Car:
                    return DropOff.DateTimeValue;

            }
            return DateTime.UtcNow;
        }

        /// <summary>
        /// Display label. A flight or train gives "departure city-arrival city", for example
        /// "Paris-London", using the first segment of the first leg with segments and the last
        /// segment of that same leg, so only the outbound leg is shown. Bus/taxi puts the vehicle
        /// type first when Vehicle is set. Hotel needs Location and car needs Vehicle. Only Fee
        /// bookings use Label.
        /// </summary>
        public string GetBookingLabel()
        {
            switch (ExpenseType)
            {
                case ExpenseTypeEnum.Flight:
                case ExpenseTypeEnum.Train:
                    // Null parts are formatted as empty text, so a leg with no arrival location
                    // gives Paris- rather than failing.
                    return string.Format(CultureInfo.InvariantCulture, "{0}-{1}", GetFirstSegment()?.Departure?.GetCityName(), OriginDestinations?.FirstOrDefault(x => !x.Segments.IsNullOrEmpty())?.GetLastSegment()?.Arrival?.GetCityName());
                case ExpenseTypeEnum.BusOrTaxi:
                    // Unlike the flight label, the arrival here comes from the last segment of the
                    // last leg, so a return taxi trip shows where it finishes; without a Vehicle
                    // the label starts with a space, as in " Paris-Orly", and with type Taxi it
                    // reads Taxi Paris-Orly.
                    return string.Format(CultureInfo.InvariantCulture, "{0} {1}-{2}", Vehicle?.Type, GetFirstSegment()?.Departure?.GetCityName(), GetLastSegment()?.Arrival?.GetCityName());
                case ExpenseTypeEnum.Hotel:
                    return Location.Name;
                case ExpenseTypeEnum.Car:
                    return Vehicle.Name;
            }

            return Label;
        }
        /// <summary>
        /// Transport types return the arrival city of the outbound leg, the first leg with
        /// segments, so a Paris-London then London-Paris trip gives London rather than Paris. Hotel
        /// uses its location and car its drop-off point; a missing part along the way gives null,
        /// and Fee returns null.
        /// </summary>
        public string GetDestination()
        {
            switch (ExpenseType)
            {
                case ExpenseTypeEnum.Flight:
                case ExpenseTypeEnum.Train:
                case ExpenseTypeEnum.BusOrTaxi:
                    return OriginDestinations?.FirstOrDefault(x => !x.Segments.IsNullOrEmpty())?.GetLastSegment()?.Arrival?.GetCityName();
                case ExpenseTypeEnum.Hotel:
                    return Location?.GetCityName();
                case ExpenseTypeEnum.Car:
                    return DropOff?.GetCityName();
            }

            return null;
        }

        /// <summary>
        /// Skips legs whose Segments is null or empty and takes the last segment of the last
        /// remaining leg; for legs [empty, A to B to C, D to E] it returns D to E, and with no
        /// usable leg it returns null.
        /// </summary>
        private Segment GetLastSegment()
        {
            return !OriginDestinations.IsNullOrEmpty() ? OriginDestinations.LastOrDefault(x => !x.Segments.IsNullOrEmpty())?.GetLastSegment() : null;
        }

        /// <summary>
        /// Same skipping rule from the front: for the legs above it returns A to B.
        /// </summary>
        private Segment GetFirstSegment()
        {
            return !OriginDestinations.IsNullOrEmpty() ? OriginDestinations.FirstOrDefault(x => !x.Segments.IsNullOrEmpty())?.GetFirstSegment() : null;
        }
    }

    /// <summary>
    /// Amount is a decimal here, while Breakdown amounts are doubles, so summing breakdowns to
    /// compare with Amount needs a conversion.
    /// </summary>
    [DataContract(Namespace = "")]
    public class Price
    {
        [DataMember(IsRequired = true)]
        [Description("Currency code of the amount in iso-alpha-3 code. e.g: EUR, USD")]
        public string Currency { get; set; }

        [DataMember(IsRequired = true)]
        [Description("Amount of the price for a given currency.")]
        public decimal Amount { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Contains the list of Breakdown objects describing how the price is composed such as: product amount, fee amount, taxes amount")]
        public List<Breakdown> Breakdown { get; set; }
    }

    [DataContract(Namespace = "")]
    public class Breakdown
    {
        [DataMember(IsRequired = true)]
        [Description("Type of the breakDown. can be: BASE, TAXES, FEE")]
        public string Type { get; set; }
        
        [DataMember(IsRequired = true)]
        [Description("Amount of the price for a given currency.")]
        public double Amount { get; set; }

        [DataMember(IsRequired = true)]
        [Description("Currency code of the amount in iso-alpha-3 code. e.g: EUR, USD")]
        public string Currency { get; set; }
    }

    [DataContract(Namespace = "")]
    public class Segment
    {
        [DataMember(IsRequired = true)]
        [Description("Segment's departure.")]
        public SegmentStep Departure { get; set; }

        [DataMember(IsRequired = true)]
        [Description("Segment's arrival.")]
        public SegmentStep Arrival { get; set; }

        [DataMember(IsRequired = false)]
        [Description("This is the carrier Object, this is the company operating the flight.")]
        public ServiceProvider Carrier { get; set; }

        [DataMember(IsRequired = false)]
        [Description("This is the provider Object, this is the company selling the ticket.")]
        public ServiceProvider Provider { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Booking class code. Used for train and flight.")]
        public string BookingClass { get; set; }
    }

    /// <summary>
    /// One leg of the trip; a stopover splits it into several ordered segments.
    /// </summary>
    [DataContract(Namespace = "")]
    public class OriginDestination
    {
        [DataMember(IsRequired = true)]
        [Description("Segments that composes the Trip Origin Destination. If a flight Paris → New York as a stop in London, it will have 2 segments: \n 1 - Paris → London \n 2 - London → New York")]
        public List<Segment> Segments { get; set; }

        /// <summary>
        /// Returns null when Segments is null or empty, as does GetLastSegment, so callers can
        /// chain with the null-conditional operator.
        /// </summary>
        public Segment GetFirstSegment()
        {
            return !Segments.IsNullOrEmpty() ? Segments.FirstOrDefault() : null;
        }

        public Segment GetLastSegment()
        {
            return !Segments.IsNullOrEmpty() ? Segments.LastOrDefault() : null;
        }
    }

    [DataContract(Namespace = "")]
    public class SegmentStep
    {
        [DataMember(IsRequired = true)]
        [Description("Location of the segment step.")]
        public TripLocation Location { get; set; }

        [DataMember(Name = "DateTime", IsRequired = true)]
        [Description("Date of the segment step.")]
        public string DateTimeStr { get; set; }
        /// <summary>
        /// Parsed on every read with DateTime.TryParse; null or unparseable text gives
        /// DateTime.MinValue, which then flows into GetStartDate and GetEndDate.
        /// </summary>
        public DateTime DateTimeValue
        {
            get
            {
                DateTime.TryParse(DateTimeStr, out var result);
                return result;
            }
            set { }
        }

        public string GetCityName()
        {
            return Location?.GetCityName();
        }
    }

    [DataContract(Namespace = "")]
    public class ServiceProvider
    {
        [DataMember(IsRequired = false)]
        [Description("Code of the company.")]
        public string Code { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Name of the company.")]
        public string Name { get; set; }

    }

    [DataContract(Namespace = "")]
    public class TripVehicle
    {
        [DataMember(IsRequired = false)]
        [Description("Type of the vehicle.")]
        public string Type { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Name of the vehicle.")]
        public string Name { get; set; }
    }

    [DataContract(Namespace = "")]
    public class TripLocation
    {
        public TripLocation() { }

        /// <summary>
        /// Address is optional, so a location built from only a type and a name resolves its city
        /// to that name.
        /// </summary>
        public TripLocation(string type, string name, Address address = null)
        {
            Type = type;
            Name = name;
            Address = address;
        }

        [DataMember(IsRequired = true)]
        [Description("Defines what kind of location it is: Airport, TrainStation, Hotel")]
        public string Type { get; set; }

        [DataMember(IsRequired = true)]
        [Description("Name of the airport, or the station, or the hotel.")]
        public string Name { get; set; }

        /// <summary>
        /// Serialized under the lower-case name address, unlike the other members, which keep their
        /// property names.
        /// </summary>
        [DataMember(IsRequired = false, Name = "address")]
        [Description("Address of the location: city and country.")]
        public Address Address { get; set; }

        /// <summary>
        /// Uses the address text when it is non-blank, otherwise the location name; an airport with
        /// address city London gives London, and one without any address gives its own name.
        /// </summary>
        public string GetCityName()
        {
            return !string.IsNullOrWhiteSpace(Address?.GetAddressStr()) ? Address.GetAddressStr() : Name;
        }
    }

    [DataContract(Namespace = "")]
    public class Address
    {
        public Address() { }

        /// <summary>
        /// CityCode is not a parameter, so it stays null when this constructor is used.
        /// </summary>
        public Address(string countryName, string cityName, string streetName = null, string countryCode = null)
        {
            CountryName = countryName;
            CityName = cityName;
            StreetName = streetName;
            CountryCode = countryCode;
        }
        [DataMember(IsRequired = false)]
        [Description("Name of the street.")]
        public string StreetName { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Name of the country.")]
        public string CountryName { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Code of the country.")]
        public string CountryCode { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Name of the city.")]
        public string CityName { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Code of the city.")]
        public string CityCode { get; set; }

        /// <summary>
        /// Returns the first non-blank of city name, city code, country name and country code, in
        /// that order, so a blank city name with CityCode LON gives LON; whitespace-only values
        /// count as blank, and null is returned when all four are blank.
        /// </summary>
        public string GetAddressStr()
        {
            if (!string.IsNullOrWhiteSpace(CityName))
                return CityName;
            if (!string.IsNullOrWhiteSpace(CityCode))
                return CityCode;
            if (!string.IsNullOrWhiteSpace(CountryName))
                return CountryName;
            if (!string.IsNullOrWhiteSpace(CountryCode))
                return CountryCode;
            return null;
        }
    }
}
