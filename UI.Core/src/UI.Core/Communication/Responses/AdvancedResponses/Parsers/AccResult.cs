/*
 * Plain data holders: AccCoordinate carries three integer axes X, Y and Z, and AccResult groups a
 * list of them under one DateTime.
 */
using System;
using System.Collections.Generic;
using Jalterex.Functional;

namespace UI.Core.Communication.Responses.AdvancedResponses.Parsers
{
    public class AccCoordinate
    {
        public int X { get; set; }
        public int Y { get; set; }
        public int Z { get; set; }
    }
    public class AccResult
    {
        /// <summary>
        /// The list starts empty, so callers can add coordinates without a null check.
        /// </summary>
        public AccResult()
        {
            AccCoordinates = new List<AccCoordinate>();
        }
        public DateTime DateTime { get; set; }
        public List<AccCoordinate> AccCoordinates { get; set; }
    }
}
