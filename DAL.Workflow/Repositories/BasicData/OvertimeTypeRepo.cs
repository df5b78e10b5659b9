/*
 * Reads and writes overtime type rows through a WorkflowContext and works out which time windows
 * an overtime span falls into. Each row has a FromTime/ToTime window and a Factor. The calculators
 * load rows by the تعیین_عنوان_اضافه_کار codes صبح, عصر_پس and عصر_قبل, and price each overlapped
 * segment as minutes times Factor. When a span covers both a morning and an evening window, they
 * write a minute-weighted average onto the قانونمند row's Factor. GetOvertimeTypeOpenLawMorning
 * and GetOvertimeTypeOpenLawEvening hand part of the span to GetTimeMorning and add the remainder
 * themselves.
 */
using DAL.Workflow.ApplicationContext;
using DAL.Workflow.Entities.BasicData;
using DAL.Workflow.IRepositories.BasicData;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DAL.Workflow.Repositories.BasicData
{
    /// <summary>
    /// Every query and change goes through the single context given to the constructor, so callers
    /// see that context's tracked entities and pending changes.
    /// </summary>
    public class OverTimeTypeRepo : IOverTimeTypeRepo
    {
        #region Fields

        /// <summary>
        /// The repository disposes this context and then sets the field to null, so the instance
        /// cannot be used after Dispose.
        /// </summary>
        private WorkflowContext _context;

        #endregion Fields

        #region Constructor

        public OverTimeTypeRepo(WorkflowContext context)
        {
            _context = context;
        }

        #endregion Constructor

        #region IDisposable Members

        /// <summary>
        /// Disposes the context and suppresses finalization; a second call does nothing because the
        /// field is already null.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the disposing path releases the context; a call with false leaves it untouched.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
                return;

            if (_context is null)
                return;

            _context.Dispose();
            _context = null;
        }

        #endregion IDisposable Members

        #region Implementation of IOverTimeTypeRepo

        /// <summary>
        /// Only stages the insert in the context; the row is written when SaveChanges runs on that
        /// context.
        /// </summary>
        public void Add(OvertimeType entity)
        {
            _context.OvertimeTypes.Add(entity);
        }

        /// <summary>
        /// ToList runs the query at once and returns every row as a materialized list.
        /// </summary>
        public IEnumerable<OvertimeType> GetAll()
        {
            return _context.OvertimeTypes.ToList();
        }

        /// <summary>
        /// Looks up by OvertimeTypeCode rather than a separate key and returns null when no row has
        /// that code.
        /// </summary>
        public OvertimeType GetById(int id)
        {
            return _context.OvertimeTypes
                .FirstOrDefault(p => p.OvertimeTypeCode == id);
        }

        public void Edit(OvertimeType entity)
        {
            // Single throws InvalidOperationException if no row, or more than one row, has the
            // entity's code.
            var dbEntity = _context.OvertimeTypes.Single(c => c.OvertimeTypeCode == entity.OvertimeTypeCode);
            // Copies the incoming values onto the tracked row, so the detached argument itself
            // never becomes tracked.
            _context.Entry(dbEntity).CurrentValues.SetValues(entity);
        }

        /// <summary>
        /// Like Add, this only marks the entity for deletion in the context.
        /// </summary>
        public void Remove(OvertimeType entity)
        {
            _context.OvertimeTypes.Remove(entity);
        }

        /// <summary>
        /// Returns the part of the span inside the صبح window and, through timeEvening, the
        /// combined part inside the عصر_پس and عصر_قبل windows; either is null when no window
        /// matched. Lifted TimeSpan? comparisons are false when an argument is null, so a null end
        /// matches no window.
        /// </summary>
        public TimeSpan? GetTimeMorning(TimeSpan? timeFrom, TimeSpan? timeTo, out TimeSpan? timeEvening)
        {
            bool morning = false;
            bool eveningAfter = false;
            bool eveningBefore = false;

            TimeSpan? timeMorning = null;
            timeEvening = null;
            double? valueEvening2 = 0;
            double? valueEvening = 0;
            double? valueMorning = 0;
            OvertimeType OvertimeTypeEvening;
            // One minute added at window edges so that a boundary minute shared by two adjacent
            // windows is counted consistently.
            TimeSpan substractOneMinutFromOverlap = new TimeSpan(0, 1, 0);
            TimeSpan? tempEvening = null;

            OvertimeType OvertimeTypeMorning = _context.OvertimeTypes.FirstOrDefault(p => p.OvertimeTypeCode == (int)Enums.General.تعیین_عنوان_اضافه_کار.صبح);

            // Example: a صبح window of 06:00–08:00 with Factor 1.4 and timeFrom 07:00 give
            // timeMorning 1h and valueMorning 60 × 1.4 = 84, and timeFrom then becomes 08:01.
            if (OvertimeTypeMorning != null && OvertimeTypeMorning.FromTime <= timeFrom && OvertimeTypeMorning.ToTime >= timeFrom)
            {
                morning = true;
                timeMorning = OvertimeTypeMorning.ToTime - timeFrom;
                valueMorning = timeMorning.Value.TotalMinutes * OvertimeTypeMorning.Factor;
                // Moving timeFrom past the morning window keeps the evening checks below from
                // measuring the minutes already counted here.
                timeFrom = OvertimeTypeMorning.ToTime.Value.Add(substractOneMinutFromOverlap);
            }
            else if (OvertimeTypeMorning != null && OvertimeTypeMorning.FromTime <= timeTo && OvertimeTypeMorning.ToTime >= timeTo)
            {
                // Reached only when timeFrom is outside the morning window; the morning part then
                // runs from the window start to timeTo.
                morning = true;
                timeMorning = timeTo - OvertimeTypeMorning.FromTime;
                valueMorning = timeMorning.Value.TotalMinutes * OvertimeTypeMorning.Factor;
            }

            OvertimeTypeEvening = _context.OvertimeTypes.FirstOrDefault(p => p.OvertimeTypeCode == (int)Enums.General.تعیین_عنوان_اضافه_کار.عصر_پس);
            OvertimeType OvertimeTypeEveningBefore = _context.OvertimeTypes.FirstOrDefault(p => p.OvertimeTypeCode == (int)Enums.General.تعیین_عنوان_اضافه_کار.عصر_قبل);
            // Example: an عصر_پس window from 16:00 with Factor 1.5 and timeTo 18:00 give (18:01 −
            // 16:00) = 121 minutes and valueEvening 181.5.
            if (OvertimeTypeEvening != null && OvertimeTypeEvening.FromTime <= timeTo && OvertimeTypeEvening.ToTime >= timeTo)
            {
                eveningAfter = true;
                timeEvening = (timeTo.Value.Add(substractOneMinutFromOverlap)) - OvertimeTypeEvening.FromTime;
                valueEvening = timeEvening.Value.TotalMinutes * OvertimeTypeEvening.Factor;
            }
            else if (OvertimeTypeEvening != null && OvertimeTypeEvening.FromTime <= timeFrom && OvertimeTypeEvening.ToTime >= timeFrom)
            {
                eveningAfter = true;
                timeEvening = OvertimeTypeEvening.ToTime.Value.Add(substractOneMinutFromOverlap) - timeFrom;
                valueEvening = timeEvening.Value.TotalMinutes * OvertimeTypeEvening.Factor;
                // After the span start falls in عصر_پس, timeFrom is reset to the عصر_قبل window
                // start, which changes which branch the عصر_قبل checks below take.
                timeFrom = OvertimeTypeEveningBefore.FromTime;
            }

            // The عصر_قبل segment is kept in tempEvening so that it can be added to, rather than
            // replace, the عصر_پس segment.
            if (OvertimeTypeEveningBefore != null && OvertimeTypeEveningBefore.FromTime <= timeTo && OvertimeTypeEveningBefore.ToTime >= timeTo)
            {
                eveningBefore = true;
                tempEvening = timeTo - OvertimeTypeEveningBefore.FromTime;
                valueEvening2 = tempEvening.Value.TotalMinutes * OvertimeTypeEveningBefore.Factor;
            }
            else if (OvertimeTypeEveningBefore != null && OvertimeTypeEveningBefore.FromTime <= timeFrom && OvertimeTypeEveningBefore.ToTime >= timeFrom)
            {
                eveningBefore = true;
                tempEvening = OvertimeTypeEveningBefore.ToTime.Value.Add(substractOneMinutFromOverlap) - timeFrom;
                valueEvening2 = tempEvening.Value.TotalMinutes * OvertimeTypeEveningBefore.Factor;
            }

            // The out value is the sum of both evening segments, or whichever one exists alone.
            if (tempEvening.HasValue && (!timeEvening.HasValue))
                timeEvening = tempEvening;
            else if (timeEvening.HasValue && tempEvening.HasValue)
                timeEvening = timeEvening + tempEvening;

            // Only a span touching both the morning and an evening window changes the قانونمند
            // factor.
            if (morning && (eveningAfter || eveningBefore))
            {
                // Weighted average of the factors: with 60 morning minutes worth 84 and 121
                // evening minutes worth 181.5, the factor is 265.5 / 181 ≈ 1.467. Zero total
                // minutes give NaN or infinity in double division rather than an exception.
                double factor = (valueEvening2.GetValueOrDefault() + valueEvening.GetValueOrDefault() + valueMorning.GetValueOrDefault()) / (timeEvening + timeMorning).Value.TotalMinutes;
                // The new factor is set on the loaded قانونمند entity instance; the method still
                // returns only the morning duration.
                OvertimeType OvertimeTypeOpenLaw = _context.OvertimeTypes.FirstOrDefault(p => p.OvertimeTypeCode == (int)Enums.General.تعیین_عنوان_اضافه_کار.قانونمند);
                if (OvertimeTypeOpenLaw != null)
                    OvertimeTypeOpenLaw.Factor = factor;
            }

            return timeMorning;
        }

        /// <summary>
        /// True only when both ends lie inside the صبح window, bounds included; a null end or a
        /// missing row gives false.
        /// </summary>
        public bool CheckFromAndToTimeMorning(TimeSpan? timeFrom, TimeSpan? timeTo)
        {
            bool fromMorning = false;
            bool toMorning = false;
            OvertimeType OvertimeTypeMorning = _context.OvertimeTypes.FirstOrDefault(p => p.OvertimeTypeCode == (int)Enums.General.تعیین_عنوان_اضافه_کار.صبح);

            if (OvertimeTypeMorning != null && OvertimeTypeMorning.FromTime <= timeFrom && OvertimeTypeMorning.ToTime >= timeFrom)
                fromMorning = true;

            if (OvertimeTypeMorning != null && OvertimeTypeMorning.FromTime <= timeTo && OvertimeTypeMorning.ToTime >= timeTo)
                toMorning = true;

            if (fromMorning && toMorning)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Returns true when each end lies in either evening window. The out flag is set only when
        /// timeFrom is in عصر_قبل but not in عصر_پس and timeTo is in عصر_پس.
        /// </summary>
        public bool CheckFromAndToTimeEvening(TimeSpan? timeFrom, TimeSpan? timeTo, out bool fromEvening2TOEvening1)
        {
            bool fromEvening = false;
            bool fromEvening2 = false;
            bool toEvening = false;
            bool toEvening1 = false;
            fromEvening2TOEvening1 = false;
            OvertimeType OvertimeTypeEvening = _context.OvertimeTypes.FirstOrDefault(p => p.OvertimeTypeCode == (int)Enums.General.تعیین_عنوان_اضافه_کار.عصر_پس);
            OvertimeType OvertimeTypeEvening2 = _context.OvertimeTypes.FirstOrDefault(p => p.OvertimeTypeCode == (int)Enums.General.تعیین_عنوان_اضافه_کار.عصر_قبل);

            // عصر_پس is tested first, so a time lying in both windows counts as عصر_پس, and
            // fromEvening2 stays false.
            if (OvertimeTypeEvening != null && OvertimeTypeEvening.FromTime <= timeFrom && OvertimeTypeEvening.ToTime >= timeFrom)
                fromEvening = true;
            else if (OvertimeTypeEvening2 != null && OvertimeTypeEvening2.FromTime <= timeFrom && OvertimeTypeEvening2.ToTime >= timeFrom)
            {
                fromEvening = true;
                fromEvening2 = true;
            }

            if (OvertimeTypeEvening != null && OvertimeTypeEvening.FromTime <= timeTo && OvertimeTypeEvening.ToTime >= timeTo)
            {
                toEvening1 = true;
                toEvening = true;
            }
            else if (OvertimeTypeEvening2 != null && OvertimeTypeEvening2.FromTime <= timeTo && OvertimeTypeEvening2.ToTime >= timeTo)
                toEvening = true;


            if (fromEvening2 && toEvening1)
                fromEvening2TOEvening1 = true;

            if (fromEvening && toEvening)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Returns the first row whose window contains timeFrom; with overlapping windows, no
        /// ordering decides which row is returned.
        /// </summary>
        public OvertimeType GetOvertimeTypeByHour(TimeSpan? timeFrom, TimeSpan? timeTo)
        {
            return _context.OvertimeTypes.FirstOrDefault(p => p.FromTime <= timeFrom && p.ToTime >= timeFrom);
        }

        /// <summary>
        /// Prices a span whose later part runs past the عصر_قبل window's ToTime. The part before
        /// that boundary is split by GetTimeMorning, and the part after it is charged at the صبح
        /// factor.
        /// </summary>
        public OvertimeType GetOvertimeTypeOpenLawMorning(TimeSpan? timeFrom, TimeSpan? timeTo)
        {
            OvertimeType overtimeTypeMorning = _context.OvertimeTypes
                .FirstOrDefault(p => p.OvertimeTypeCode == (int)Enums.General.تعیین_عنوان_اضافه_کار.صبح);
            OvertimeType overtimeTypeEvening = _context.OvertimeTypes
                .FirstOrDefault(p => p.OvertimeTypeCode == (int)Enums.General.تعیین_عنوان_اضافه_کار.عصر_پس);

            // Despite the variable name, this is the ToTime of the عصر_قبل row, and it serves as
            // the split point.
            TimeSpan? eveningStartTime = _context.OvertimeTypes
                .FirstOrDefault(p => p.OvertimeTypeCode == (int)Enums.General.تعیین_عنوان_اضافه_کار.عصر_قبل)?.ToTime;

            TimeSpan? timeEvening;
            // GetTimeMorning may already write a factor onto the قانونمند row; that value is
            // overwritten below.
            TimeSpan? timeMorning = GetTimeMorning(timeFrom, eveningStartTime, out timeEvening);

            // Minutes after the split point, added to the morning minutes and priced at the
            // morning factor.
            TimeSpan? timeEveningLaw = timeTo - eveningStartTime;

            double? valueEvening = 0;
            double? valueMorning = 0;
            valueEvening = Math.Round(timeEvening.Value.TotalMinutes) * overtimeTypeEvening.Factor;
            // Example: 60 morning minutes plus 30 after the split point at Factor 1.4 give 126,
            // and 121 evening minutes at 1.5 give 181.5.
            valueMorning = Math.Round(timeMorning.Value.TotalMinutes + timeEveningLaw.Value.TotalMinutes) * overtimeTypeMorning.Factor;

            TimeSpan? timeSum = timeEvening + timeMorning + timeEveningLaw;
            // Continuing the example, (181.5 + 126) / 211 ≈ 1.457; minute counts are rounded
            // before use.
            double overtimeTypefactor = (valueEvening.GetValueOrDefault() + valueMorning.GetValueOrDefault()) / Math.Round(timeSum.Value.TotalMinutes);

            OvertimeType overtimeTypeOpenLaw = _context.OvertimeTypes
                .FirstOrDefault(p => p.OvertimeTypeCode == (int)Enums.General.تعیین_عنوان_اضافه_کار.قانونمند);
            // The factor is set on the returned entity; null is returned when no قانونمند row
            // exists.
            if (overtimeTypeOpenLaw != null)
                overtimeTypeOpenLaw.Factor = overtimeTypefactor;

            return overtimeTypeOpenLaw;
        }

        /// <summary>
        /// Mirror of GetOvertimeTypeOpenLawMorning: GetTimeMorning splits the part from the عصر_قبل
        /// ToTime to timeTo, and the earlier part is charged at the عصر_پس factor.
        /// </summary>
        public OvertimeType GetOvertimeTypeOpenLawEvening(TimeSpan? timeFrom, TimeSpan? timeTo)
        {
            OvertimeType overtimeTypeMorning = _context.OvertimeTypes.FirstOrDefault(p => p.OvertimeTypeCode == (int)Enums.General.تعیین_عنوان_اضافه_کار.صبح);
            OvertimeType overtimeTypeEvening = _context.OvertimeTypes.FirstOrDefault(p => p.OvertimeTypeCode == (int)Enums.General.تعیین_عنوان_اضافه_کار.عصر_پس);

            TimeSpan? eveningStartTime = _context.OvertimeTypes.FirstOrDefault(p => p.OvertimeTypeCode == (int)Enums.General.تعیین_عنوان_اضافه_کار.عصر_قبل).ToTime;

            TimeSpan? timeEvening;
            // The split point is passed as the span start, so GetTimeMorning measures only what
            // lies after it.
            TimeSpan? timeMorning = GetTimeMorning(eveningStartTime, timeTo, out timeEvening);

            // Minutes from timeFrom up to the split point, added to the evening minutes.
            TimeSpan? timeEveningLaw = eveningStartTime - timeFrom;

            double? valueEvening = 0;
            double? valueMorning = 0;

            // Rounding happens after the two evening durations are summed, so the rounding differs
            // from rounding each part separately.
            valueEvening = Math.Round(timeEvening.Value.TotalMinutes + timeEveningLaw.Value.TotalMinutes) * overtimeTypeEvening.Factor;
            valueMorning = Math.Round(timeMorning.Value.TotalMinutes) * overtimeTypeMorning.Factor;

            TimeSpan? timeSum = timeEvening + timeMorning + timeEveningLaw;
            double overtimeTypefactor = (valueEvening.GetValueOrDefault() + valueMorning.GetValueOrDefault()) / Math.Round(timeSum.Value.TotalMinutes);

            OvertimeType overtimeTypeOpenLaw = _context.OvertimeTypes.FirstOrDefault(p => p.OvertimeTypeCode == (int)Enums.General.تعیین_عنوان_اضافه_کار.قانونمند);
            if (overtimeTypeOpenLaw != null)
                overtimeTypeOpenLaw.Factor = overtimeTypefactor;

            return overtimeTypeOpenLaw;
        }

        /// <summary>
        /// Does the same window split as GetTimeMorning, but returns an entity: the re-factored
        /// قانونمند row when the span covers morning and evening, otherwise the row whose window
        /// contains timeFrom.
        /// </summary>
        public OvertimeType GetOvertimeTypeOpenLaw(TimeSpan? timeFrom, TimeSpan? timeTo)
        {
            OvertimeType overtimeTypeOpenLaw = null;

            bool morning = false;
            bool eveningAfter = false;
            bool eveningBefore = false;

            TimeSpan? timeMorning = null;
            TimeSpan? timeEvening = null;
            double? valueEvening2 = 0;
            double? valueMorning = 0;

            OvertimeType OvertimeTypeEvening;

            OvertimeType OvertimeTypeMorning = _context.OvertimeTypes.FirstOrDefault(p => p.OvertimeTypeCode == (int)Enums.General.تعیین_عنوان_اضافه_کار.صبح);

            // Unlike GetTimeMorning, timeFrom is not moved past the morning window here.
            if (OvertimeTypeMorning != null && OvertimeTypeMorning.FromTime <= timeFrom
                && OvertimeTypeMorning.ToTime >= timeFrom)
            {
                morning = true;
                timeMorning = OvertimeTypeMorning.ToTime - timeFrom;
                valueMorning = timeMorning.Value.TotalMinutes * OvertimeTypeMorning.Factor;
            }
            else if (OvertimeTypeMorning != null && OvertimeTypeMorning.FromTime <= timeTo
                && OvertimeTypeMorning.ToTime >= timeTo)
            {
                morning = true;
                timeMorning = timeTo - OvertimeTypeMorning.FromTime;
                valueMorning = timeMorning.Value.TotalMinutes * OvertimeTypeMorning.Factor;
            }

            OvertimeTypeEvening = _context.OvertimeTypes.FirstOrDefault(p => p.OvertimeTypeCode == (int)Enums.General.تعیین_عنوان_اضافه_کار.عصر_پس);

            TimeSpan substractOneMinutFromOverlap = new TimeSpan(0, 1, 0);

            if (OvertimeTypeEvening != null && OvertimeTypeEvening.FromTime <= timeTo && OvertimeTypeEvening.ToTime >= timeTo)
            {
                eveningAfter = true;
                // The extra minute applies only when timeTo ends inside عصر_پس; the timeFrom
                // branch below measures to ToTime without it.
                timeEvening = (timeTo.Value.Add(substractOneMinutFromOverlap)) - OvertimeTypeEvening.FromTime;
                valueEvening2 = timeEvening.Value.TotalMinutes * OvertimeTypeEvening.Factor;
            }
            else if (OvertimeTypeEvening != null && OvertimeTypeEvening.FromTime <= timeFrom && OvertimeTypeEvening.ToTime >= timeFrom)
            {
                eveningAfter = true;
                timeEvening = OvertimeTypeEvening.ToTime - timeFrom;
                valueEvening2 = timeEvening.Value.TotalMinutes * OvertimeTypeEvening.Factor;
            }

            OvertimeType OvertimeTypeEvening2 = _context.OvertimeTypes.FirstOrDefault(p => p.OvertimeTypeCode == (int)Enums.General.تعیین_عنوان_اضافه_کار.عصر_قبل);
            // A match in عصر_قبل replaces timeEvening and valueEvening2 instead of adding to the
            // عصر_پس values.
            if (OvertimeTypeEvening2 != null && OvertimeTypeEvening2.FromTime <= timeTo && OvertimeTypeEvening2.ToTime >= timeTo)
            {
                eveningBefore = true;
                timeEvening = timeTo - OvertimeTypeEvening2.FromTime;
                valueEvening2 = timeEvening.Value.TotalMinutes * OvertimeTypeEvening2.Factor;
            }
            else if (OvertimeTypeEvening2 != null && OvertimeTypeEvening2.FromTime <= timeFrom && OvertimeTypeEvening2.ToTime >= timeFrom)
            {
                eveningBefore = true;
                timeEvening = OvertimeTypeEvening2.ToTime - timeFrom;
                valueEvening2 = timeEvening.Value.TotalMinutes * OvertimeTypeEvening2.Factor;
            }

            // The average uses whichever evening segment was assigned last, together with the
            // morning segment.
            if (morning && (eveningAfter || eveningBefore))
            {
                double factor = (valueMorning.GetValueOrDefault() + valueEvening2.GetValueOrDefault()) / (timeEvening + timeMorning).Value.TotalMinutes;
                overtimeTypeOpenLaw = _context.OvertimeTypes.FirstOrDefault(p => p.OvertimeTypeCode == (int)Enums.General.تعیین_عنوان_اضافه_کار.قانونمند);
                if (overtimeTypeOpenLaw != null)
                    overtimeTypeOpenLaw.Factor = factor;
            }
            else
            {
                // This fallback uses the same first-match predicate as GetOvertimeTypeByHour, so
                // it may return any row type, including null.
                overtimeTypeOpenLaw = _context.OvertimeTypes.FirstOrDefault(p => p.FromTime <= timeFrom && p.ToTime >= timeFrom);
            }

            return overtimeTypeOpenLaw;
        }

        /// <summary>
        /// Same window lookup as GetOvertimeTypeByHour, but with a non-nullable time, so a null can
        /// never make the match fail.
        /// </summary>
        public OvertimeType GetOvertimeTypeByTimeFrom(TimeSpan timeFrom)
        {
            return _context.OvertimeTypes.FirstOrDefault(p => p.FromTime <= timeFrom && p.ToTime >= timeFrom);
        }

        #endregion Implementation of IOverTimeTypeRepo
    }
}
