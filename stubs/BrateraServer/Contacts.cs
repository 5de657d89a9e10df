// Stand-in for the product's back-end server: contacts (guests and co-workers). A contact the app adds or changes
// online is kept as the sync keeps contacts (kind "Contact", Data = SyncContact; its company, when external, kind
// "ContactCompany"), the user's own or, when shared, the company's, and listed from what the server holds (the contacts,
// with the company's other users as co-workers, and the contact companies the contact form offers), and one of them by
// its id, as the contact form opens it.
using System;
using System.Collections.Generic;
using System.Linq;
using Bratera.Service;
using Bratera.Service.Client;
using Bratera.Service.Common;
using NoteDeFraisPortable.Model;

namespace BrateraServer
{
    public sealed partial class Server
    {
        [Endpoint("contact/addOrUpdate")]
        private object AddOrUpdateContact(Call call)
        {
            var user = call.User;
            if (user == null)
                return Fail<BaseResponse<Contact>>(ResultCodeEnum.InvalidToken, "Session expired");
            var input = call.Json<ContactWithContactCompany>();
            if (input == null || (string.IsNullOrWhiteSpace(input.FirstName) && string.IsNullOrWhiteSpace(input.LastName)))
                return Fail<BaseResponse<Contact>>(ResultCodeEnum.BadRequest, "A contact needs a name");
            var held = input.Id == Guid.Empty ? null : Store.FindLive("Contact", input.Id, user.CompanyId);
            if (held != null && held.UserId != null && held.UserId != user.Id)
                return Fail<BaseResponse<Contact>>(ResultCodeEnum.NotManager, "This contact is another user's");

            var companyOfContact = input.ContactCompany;
            if (companyOfContact != null && !string.IsNullOrWhiteSpace(companyOfContact.Name))
            {
                if (companyOfContact.Id == Guid.Empty)
                    companyOfContact.Id = input.ContactCompany_Id ?? Guid.NewGuid();
                companyOfContact.User_Id ??= user.Id;
                input.ContactCompany_Id = companyOfContact.Id;
                Store.PutSync("ContactCompany", companyOfContact.Id, user.CompanyId, input.IsShared ? (Guid?)null : user.Id, HeldItems.ToJson(companyOfContact));
            }
            else
                input.ContactCompany_Id = null;

            var contact = HeldItems.ToJson(input).As<Contact>();
            if (contact.Id == Guid.Empty)
                contact.Id = Guid.NewGuid();
            contact.User_Id ??= user.Id;
            contact.IsActive ??= true;
            if (held == null)
                contact.CreationDate = DateTime.UtcNow;
            Store.PutSync("Contact", contact.Id, user.CompanyId, contact.IsShared ? (Guid?)null : user.Id, HeldItems.ToJson(contact));
            return new BaseResponse<Contact>(ResultCodeEnum.Success, $"Contact {$"{contact.FirstName} {contact.LastName}".Trim()} saved.", null, contact);
        }

        [Endpoint("contacts/paging")]
        private object GetContactsWithPaging(Call call)
        {
            var user = call.User;
            if (user == null)
                return new Answer { Status = 401 };
            var filters = call.Json<ContactAndCompanyContactFilters>();
            var search = filters?.NameStrOrMail?.Trim();
            var contacts = ContactsAndCoworkers(user)
                .Where(c => c.IsActive != false)
                .Where(c => string.IsNullOrEmpty(search)
                            || $"{c.FirstName} {c.LastName}".IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0
                            || (c.Mail ?? string.Empty).IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0)
                .OrderBy(c => c.LastName).ThenBy(c => c.FirstName)
                .ToList();
            // Each contact comes with its company (external contacts), as the list shows them.
            foreach (var contact in contacts)
                contact.ContactCompany = contact.ContactCompany_Id == null ? null : Store.FindLive("ContactCompany", contact.ContactCompany_Id.Value, user.CompanyId)?.Inner<ContactCompany>();
            var page = int.TryParse(call["page"], out var p) && p > 0 ? p : 1;
            var pageSize = int.TryParse(call["pageSize"], out var s) && s > 0 ? s : (int?)null;
            var list = pageSize == null ? contacts : contacts.Skip((page - 1) * pageSize.Value).Take(pageSize.Value).ToList();
            return new ListAndPagesCountResponse<ContactWithContactCompany>(ResultCodeEnum.Success, null, list,
                pageSize == null ? 1 : (contacts.Count + pageSize.Value - 1) / pageSize.Value, contacts.Count);
        }

        [Endpoint("contact")]
        private object GetContactDetails(Call call)
        {
            var user = call.User;
            if (user == null)
                return Fail<BaseResponse<ContactWithContactCompany>>(ResultCodeEnum.InvalidToken, "Session expired");
            var contact = Guid.TryParse(call["contactId"], out var id) ? ContactsAndCoworkers(user).FirstOrDefault(c => c.Id == id) : null;
            if (contact == null)
                return Fail<BaseResponse<ContactWithContactCompany>>(ResultCodeEnum.NotFound, "Unknown contact");
            contact.ContactCompany = contact.ContactCompany_Id == null ? null : Store.FindLive("ContactCompany", contact.ContactCompany_Id.Value, user.CompanyId)?.Inner<ContactCompany>();
            return new BaseResponse<ContactWithContactCompany>(ResultCodeEnum.Success, null, null, contact);
        }

        /// <summary>The contacts the user sees, then the company's other users as co-workers: contacts of their own id, with a login.</summary>
        private IEnumerable<ContactWithContactCompany> ContactsAndCoworkers(Account user) =>
            Store.Of("Contact", user).Where(i => i.Inner() != null)
                .Select(i => i.Inner().As<ContactWithContactCompany>())
                .Concat(Store.Accounts.Where(a => a.CompanyId == user.CompanyId && a.Id != user.Id)
                    .Select(a => new ContactWithContactCompany { Id = a.Id, FirstName = a.FirstName, LastName = a.LastName, Mail = a.Mail, IsCoworker = true, IsShared = true, IsActive = true, IsBrateraUser = true }));

        [Endpoint("contactCompanies")]
        private object GetContactCompaniesWithPaging(Call call)
        {
            var user = call.User;
            if (user == null)
                return Fail<ListAndPagesCountResponse<ContactCompany>>(ResultCodeEnum.InvalidToken, "Session expired");
            var companies = Store.Of("ContactCompany", user).Where(i => i.Inner() != null)
                .Select(i => i.Inner<ContactCompany>())
                .OrderBy(c => c.Name)
                .ToList();
            return new ListAndPagesCountResponse<ContactCompany>(ResultCodeEnum.Success, null, companies, 1, companies.Count);
        }
    }
}
