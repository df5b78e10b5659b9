/*
 * Declares the storage of overtime types and the checks that match a from-to time range against
 * them. The range methods take nullable TimeSpans and return either an OvertimeType, whose Factor
 * sets the pay rate, or a bool. Some also hand back a second result through an out parameter.
 */
using System;
using System.Collections.Generic;
using DAL.Workflow.Entities.BasicData;

namespace DAL.Workflow.IRepositories.BasicData
{
    public interface IOverTimeTypeRepo : IDisposable
    {
        void Add(OvertimeType entity);
        IEnumerable<OvertimeType> GetAll();
        OvertimeType GetById(int id);
        void Edit(OvertimeType entity);
        void Remove(OvertimeType entity);
        /// <summary>
        /// Returns one part of the range and passes a second part back through timeEvening.
        /// </summary>
        TimeSpan? GetTimeMorning(TimeSpan? timeFrom, TimeSpan? timeTo, out TimeSpan? timeEvening);
        bool CheckFromAndToTimeMorning(TimeSpan? timeFrom, TimeSpan? timeTo);
        bool CheckFromAndToTimeEvening(TimeSpan? timeFrom, TimeSpan? timeTo, out bool fromEvening2TOEvening1);
        OvertimeType GetOvertimeTypeByHour(TimeSpan? timeFrom, TimeSpan? timeTo);
        OvertimeType GetOvertimeTypeOpenLawMorning(TimeSpan? timeFrom, TimeSpan? timeTo);
        OvertimeType GetOvertimeTypeOpenLawEvening(TimeSpan? timeFrom, TimeSpan? timeTo);
        OvertimeType GetOvertimeTypeOpenLaw(TimeSpan? timeFrom, TimeSpan? timeTo);
        OvertimeType GetOvertimeTypeByTimeFrom(TimeSpan timeFrom);
    }
}
