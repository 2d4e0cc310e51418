/*
 * Stores a left and a right segment count and reports whether exactly one segment exists in total,
 * held by one side while the other has none.
 */
using System;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update
{
    public class LeftRightManager
    {
        private int _leftSegmentsCount;
        private int _rightSegmentsCount;
        
       

        public LeftRightManager(int leftSegmentsCount, int rightSegmentsCount)
        {
            _leftSegmentsCount = leftSegmentsCount;
            _rightSegmentsCount = rightSegmentsCount;

        }



        /// <summary>
        /// True only for counts (1,0) or (0,1); for example (1,1), (2,0) or (0,0) return false.
        /// </summary>
        public bool IsTopOrBottomSegmentSingleOne()
        {
            try
            {
                if (_leftSegmentsCount == 1 && _rightSegmentsCount == 0) return true;
                if (_leftSegmentsCount == 0 && _rightSegmentsCount == 1) return true;

            }
            catch (Exception)
            {
            }


            return false;
        }
    }
}
