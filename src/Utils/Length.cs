using System;
using DynamoUnits;

namespace VASA.Utils
{
    /// <summary>
    /// Length wrapper for using custom units in Dynamo.
    /// </summary>
    public class Length
    {
        /// <summary>
        /// Zero bound input number.
        /// </summary>
        private readonly double number_;
        
        /// <summary>
        /// Unit associated with length.
        /// </summary>
        private readonly Unit unit_;
        
        /// <summary>
        /// Creates a custom length with the Unit.Meters measurement.
        /// </summary>
        /// <param name="number">Input.</param>
        /// <returns>Meters (custom Length).</returns>
        /// <search>Length,InMeters,Create</search>
        public static Length InMeters(double number = 1.0)
        {
            // A Unit is looked up by type ID string on every call, and that string has to match an
            // ID that DynamoUnits knows.
            return new Length(number, DynamoUnits.Unit.ByTypeID("autodesk.unit.unit:meters-1.0.0"));
        }

        /// <summary>
        /// Creates a custom length with the Unit.Centimeters measurement.
        /// </summary>
        /// <param name="number">Input.</param>
        /// <returns>Centimeters (custom Length).</returns>
        /// <search>Length,InCentimeters,Create</search>
        public static Length InCentimeters(double number = 1.0)
        {
            return new Length(number, DynamoUnits.Unit.ByTypeID("autodesk.unit.unit:centimeters-1.0.0"));
        }

        /// <summary>
        /// Creates a custom length with the Unit.Millimeters measurement.
        /// </summary>
        /// <param name="number">Input.</param>
        /// <returns>Millimeters (custom Length).</returns>
        /// <search>Length,InMillimeters,Create</search>
        public static Length InMillimeters(double number = 1.0)
        {
            return new Length(number, DynamoUnits.Unit.ByTypeID("autodesk.unit.unit:millimeters-1.0.0"));
        }

        /// <summary>
        /// Creates a custom length with the Unit.Feet measurement.
        /// </summary>
        /// <param name="number">Input.</param>
        /// <returns>Feet (custom Length).</returns>
        /// <search>Length,InFeet,Create</search>
        public static Length InFeet(double number = 1.0)
        {
            return new Length(number, DynamoUnits.Unit.ByTypeID("autodesk.unit.unit:feet-1.0.0"));
        }

        /// <summary>
        /// Creates a custom length with the Unit.Inches measurement.
        /// </summary>
        /// <param name="number">Input.</param>
        /// <returns>Inches (custom Length).</returns>
        /// <search>Length,InInches,Create</search>
        public static Length InInches(double number = 1.0)
        {
            return new Length(number, DynamoUnits.Unit.ByTypeID("autodesk.unit.unit:inches-1.0.0"));
        }

        /// <summary>
        /// Gets the number/magnitude associated with the custom length.
        /// </summary>
        /// <returns>Length Number.</returns>
        /// <search>Length,Number,Value</search>
        public double Number()
        {
            return number_;
        }
        
        /// <summary>
        /// Gets the Dynamo unit that this length is defined in.
        /// </summary>
        /// <returns>Length Unit.</returns>
        /// <search>Length,Number,Unit</search>
        public Unit Unit()
        {
            return unit_;
        }

        /// <summary>
        /// Trivial constructor for initializing a custom length object.
        /// </summary>
        /// <param name="number">Length Number.</param>
        /// <param name="unit">Length Unit.</param>
        internal Length(double number, Unit unit)
        {
            number_ = Math.Max(0.0, number);
            unit_ = unit;
        }
    }
}
