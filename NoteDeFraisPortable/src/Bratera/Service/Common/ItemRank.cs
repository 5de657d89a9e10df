/*
 * Plain holder for an item's identifier, its overall rank and its rank within a year, plus a
 * creation date and an optional user. The debugger shows the first four values.
 */
using System;
using System.Diagnostics;

namespace Bratera.Service.Common
{
    [DebuggerDisplay("Id={Id};Rank={Rank};CreationDate={CreationDate};RankByYear={RankByYear}")]
    public class ItemRank
    {
        public ItemRank()
        {
        }

        public ItemRank(Guid id, long rank, DateTime? creationDate, long rankByYear,Guid? user_Id)
        {
            Id = id;
            Rank = rank;
            CreationDate = creationDate;
            RankByYear = rankByYear;
            User_Id = user_Id;
        }

        public Guid Id { get; set; }

        public long Rank { get; set; }

        public DateTime? CreationDate { get; set; }

        public long RankByYear { get; set; }

        public Guid? User_Id { get; set; }
    }
}
