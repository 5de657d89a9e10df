// Stand-in for the product's back-end server: the address search (googleMapsData/) that the place pickers call. The
// server is linked to no map service: it answers from the places the company keeps as favourites (items of kind
// "Place" in data.json, Data = the app's GoogleMapsData) whose name, address or city holds the text searched.
using System;
using System.Linq;
using Bratera.Service;
using Bratera.Service.Common;
using NoteDeFraisPortable.WebService;

namespace BrateraServer
{
    public sealed partial class Server
    {
        [Endpoint("googleMapsData")]
        private object GetGoogleMapsData(Call call)
        {
            var user = call.User;
            if (user == null)
                return Fail<GoogleMapsDataResponse>(ResultCodeEnum.InvalidToken, "Session expired");
            var text = (call["address"] ?? string.Empty).Trim();
            bool Holds(string field) => !string.IsNullOrEmpty(field) && field.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;
            var places = Store.Items.Where(i => i.Kind == "Place" && !i.Deleted && i.CompanyId == user.CompanyId)
                .Select(i => i.As<GoogleMapsData>())
                .Where(p => text.Length > 0 && (Holds(p.Name) || Holds(p.Address) || Holds(p.City)))
                .ToList();
            return new GoogleMapsDataResponse(ResultCodeEnum.Success, null, places);
        }
    }
}
