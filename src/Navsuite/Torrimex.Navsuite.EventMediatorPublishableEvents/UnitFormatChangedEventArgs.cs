using System;

namespace Torrimex.Navsuite.EventMediatorPublishableEvents
{
    /// <summary>
    /// Published when the unit format a quantity is shown in changes.
    /// </summary>
    public class UnitFormatChangedEventArgs : EventArgs
    {
        private readonly string _parameterCode;
        private readonly int _columnId;

        /// <param name="parameterCode">Code of the quantity, e.g. "DistanceLarge".</param>
        /// <param name="columnId">Column id of the selected unit format.</param>
        public UnitFormatChangedEventArgs(string parameterCode, int columnId)
        {
            _parameterCode = parameterCode;
            _columnId = columnId;
        }

        /// <summary>
        /// Code of the quantity.
        /// </summary>
        public string ParameterCode
        {
            get { return _parameterCode; }
        }

        /// <summary>
        /// Column id of the selected unit format.
        /// </summary>
        public int ColumnId
        {
            get { return _columnId; }
        }
    }
}
