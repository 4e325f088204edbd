/*
 * Wraps a List of ELObject values as an ordered collection with index-based reads, insertion,
 * replacement, removal and sorting. Every writer drops a null argument, so stored entries stay
 * non-null. The typed getters cast the element at an index to the expected wrapper and return its
 * raw value. getCID reports the array's class id to code that switches on those ids.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

        public class ELArray : ELCollection
        {
            /// <summary>
            /// Holds elements in insertion order until sort reorders them; no entry is null because
            /// addValue, replaceValueAtIndex and insertValueAtIndex all reject null.
            /// </summary>
            private List<ELObject> vector_;

            public ELArray() : 
                base()
            {
                vector_ = new List<ELObject>();
            }

            /// <summary>
            /// 50 is this class's id; ELMap reports 51 and the scalar wrappers report 10 to 20.
            /// </summary>
            public override int getCID()
            {
                return 50;
            }

            public ELArray(int pReserveSize) : 
                base()
            {
                vector_ = new List<ELObject>();
            }

            ~ELArray()
            {
                emptyVector();
            }

            /// <summary>
            /// Uses the List indexer, so an index below zero or at or past count() throws
            /// ArgumentOutOfRangeException instead of returning null.
            /// </summary>
            public ELObject getValueAtIndex(int pIndex)
            {
                return vector_[pIndex];
            }

            /// <summary>
            /// ELPath elements also pass the cast because it accepts ELString subclasses; an
            /// element of any other type makes the cast throw InvalidCastException.
            /// </summary>
            public string getStringValueAtIndex(int index, string aDefVal = "")
            {
                ELString elstr = (ELString)getValueAtIndex(index);
                if (elstr != null) {
                    return elstr.getValue();
                }
                return aDefVal;
            }

            /// <summary>
            /// A null argument is ignored, so count() stays the same.
            /// </summary>
            public void addValue(ELObject pValue)
            {
                if (pValue == null)
                    return;
                vector_.Add(pValue);
            }

            /// <summary>
            /// pIndex must already be a valid slot; a null replacement leaves the slot unchanged.
            /// </summary>
            public void replaceValueAtIndex(int pIndex, ELObject pValue)
            {
                if (pValue == null)
                    return;
                ELObject rValue = getValueAtIndex(pIndex);
                vector_[pIndex] = pValue;
            }

            /// <summary>
            /// pIndex may equal count() to append; later elements shift up by one.
            /// </summary>
            public void insertValueAtIndex(int pIndex, ELObject pValue)
            {
                if (pValue == null)
                    return;
                vector_.Insert(pIndex, pValue);
            }

            public void deleteValueAtIndex(int pIndex)
            {
                ELObject rValue = getValueAtIndex(pIndex);
                if (rValue != null)
                {
                    vector_.RemoveAt(pIndex);
                }
            }

            private bool getBoolValueAtIndex(int index, bool aDefVal)
            {
                ELBool elbool = (ELBool)getValueAtIndex(index);
                if (elbool != null) {
                    return elbool.getValue();
                }
                return aDefVal;
            }

            /// <summary>
            /// As in getStringValueAtIndex, an element of another wrapper type throws on the cast
            /// instead of returning aDefVal.
            /// </summary>
            public int getIntValueAtIndex(int index, int aDefVal)
            {
                ELInt elInt = (ELInt)getValueAtIndex(index);
                if (elInt != null) {
                    return elInt.getValue();
                }
                return aDefVal;
            }

            private float getFloatValueAtIndex(int index, float aDefVal)
            {
                ELFloat elFloat = (ELFloat)getValueAtIndex(index);
                if (elFloat != null) {
                    return (float)((object)elFloat.getValue());
                }
                return aDefVal;
            }

            private double getDoubleValueAtIndex(int index, double aDefVal)
            {
                ELDouble elDouble = (ELDouble)getValueAtIndex(index);
                if (elDouble != null) {
                    return (double)elDouble.getValue();
                }
                return aDefVal;
            }

            private long getLongValueAtIndex(int index, long aDefVal)
            {
                ELLong elLong = (ELLong)getValueAtIndex(index);
                if (elLong != null) {
                    return elLong.getValue();
                }
                return aDefVal;
            }

            public override int count()
            {
                return vector_.Count;
            }

            public void emptyVector()
            {
                vector_.Clear();
            }

            /// <summary>
            /// Builds a new sorted list with LINQ using the default comparer for ELObject and
            /// assigns it to vector_; the elements' compare overrides are not called.
            /// </summary>
            public void sort(bool isDescending)
            {
                if (isDescending)
                {
                    this.vector_ = this.vector_.OrderByDescending(i => i).ToList();

                }
                else
                {
                    this.vector_ = this.vector_.OrderBy(i => i).ToList();
                }

            }

            private void sort(bool isCaseSensitive, bool isDescending)
            {
            }

            private struct ELArrayCompare
            {
                private bool isCaseSensitive_;

                private bool isDescending_;

                private ELArrayCompare(bool isCaseSensitive, bool isDescending)
                {
                    this.isCaseSensitive_ = isCaseSensitive;
                    this.isDescending_ = isDescending;
                }
            }
        }
        //----------------ELArray-- -- ------------------------ - - -- -- -- - -
