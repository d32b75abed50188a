// Stand-in for the host's API (DynamoUnits): not the real host, only the length units that
// src/Utils/Length.cs names, converted by each unit's size in metres.
using System;
using System.Collections.Generic;

namespace DynamoUnits
{
    public class Unit
    {
        private static readonly Dictionary<string, double> metresByTypeID = new Dictionary<string, double>
        {
            { "autodesk.unit.unit:meters-1.0.0", 1.0 },
            { "autodesk.unit.unit:centimeters-1.0.0", 0.01 },
            { "autodesk.unit.unit:millimeters-1.0.0", 0.001 },
            { "autodesk.unit.unit:feet-1.0.0", 0.3048 },
            { "autodesk.unit.unit:inches-1.0.0", 0.0254 },
        };

        public static Unit ByTypeID(string typeId)
        {
            if (!metresByTypeID.TryGetValue(typeId, out double metres))
            {
                throw new ArgumentException("Unknown unit type ID: " + typeId);
            }
            return new Unit { Metres = metres };
        }

        internal double Metres { get; private set; }
    }

    public static class Utilities
    {
        public static double ConvertByUnits(double value, Unit fromUnit, Unit toUnit)
        {
            return value * fromUnit.Metres / toUnit.Metres;
        }
    }
}
