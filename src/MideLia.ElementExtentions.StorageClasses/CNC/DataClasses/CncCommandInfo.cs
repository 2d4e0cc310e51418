/*
 * Holds the data for one CNC command: the command itself, its code, a dimension from start or end,
 * a length and a tolerance. Every value is set through the constructor or a property and stored as
 * given, with no validation.
 */
using System.ComponentModel;

namespace MideLia.ElementExtentions.StorageClasses.CNC.DataClasses
{
    public class CncCommandInfo : INotifyPropertyChanged
    {
        private CncCommand command;
        private double commandLength;
        private double dimensionFromStartEnd;
        /// <summary>
        /// Starts as an empty string, so a default-constructed instance returns "" rather than null
        /// from CommandCode unless null is assigned.
        /// </summary>
        private string commandCode = "";

        private double commandTolerance;

        /// <summary>
        /// Leaves the numeric fields at zero and command at its type's default.
        /// </summary>
        public CncCommandInfo()
        {
        }

        /// <summary>
        /// Parameter order differs from field order: dimensionFromStartEnd comes before
        /// commandLength, so positional callers must keep that sequence.
        /// </summary>
        public CncCommandInfo(CncCommand command, string commandCode,
            double dimensionFromStartEnd, double commandLength,
            double commandTolerance)
        {
            this.command = command;
            this.commandCode = commandCode;
            this.dimensionFromStartEnd = dimensionFromStartEnd;
            this.commandLength = commandLength;
            this.commandTolerance = commandTolerance;
        }


        public CncCommand Command
        {
            get => command;
            set => command = value;
        }



        public string CommandCode
        {
            get => commandCode;
            set => commandCode = value;
        }


        public double DimensionFromStartEnd
        {
            get => dimensionFromStartEnd;
            set => dimensionFromStartEnd = value;
        }


        public double CommandTolerance
        {
            get => commandTolerance;
            set => commandTolerance = value;
        }


        public double CommandLength
        {
            get => commandLength;
            set => commandLength = value;
        }


        public event PropertyChangedEventHandler PropertyChanged;
    }
}
