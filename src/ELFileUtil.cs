/*
 * Provides static file helpers rooted at Unity's persistent data path, plus a family of
 * dynamically typed value wrappers and keyed collections. Each wrapper derives from ELObject and
 * reports a numeric class id through getCID. ELMap and ELMapI switch on that id to choose how to
 * unbox getDynValue before converting it to double, long, bool, int or string. Both maps keep
 * entries sorted by key in a SortedDictionary and export keys or values as ELArray instances.
 * Lookups of missing keys fall back to a caller-supplied default instead of throwing.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;


        /// <summary>
        /// Derives from MonoBehaviour, but every member is static, so callers use it without a
        /// component instance.
        /// </summary>
        public class ELFileUtil :  MonoBehaviour
        {
            /// <summary>
            /// Takes the content first and the path second, the reverse of AppendText.
            /// File.WriteAllText creates or overwrites the file; any exception, such as one from a
            /// missing directory, is caught and discarded, so the caller gets no sign that the
            /// write did not happen.
            /// </summary>
            public  static void writeStringToFile( string astring, string filePath)
            {
                try
                {
                    System.IO.File.WriteAllText(filePath, astring);

                }
                catch (Exception e)
                {
                }

            }
            /// <summary>
            /// Appends to the end of the file and creates it if it is absent; as in
            /// writeStringToFile, exceptions are caught and dropped.
            /// </summary>
            public static void AppendText(string filePath, string astring)
            {
                try
                {
                    System.IO.File.AppendAllText(filePath, astring);

                }
                catch (Exception e)
                {
                }

            }
            /// <summary>
            /// The trailing slash lets callers build a path by plain concatenation, as in
            /// getDocumentDirectoryPath() + name.
            /// </summary>
            public  static string getDocumentDirectoryPath()
            {
                return Application.persistentDataPath + "/";
            }

            public  static bool doFileExist(string aFilePath)
            {
                return (System.IO.File.Exists(aFilePath));
            }

            /// <summary>
            /// Returns its argument unchanged, so the bundled path is the file name as given.
            /// </summary>
            public  static string getBundledPathWithFile(string aFileName)
            {
                return aFileName;
            }

            /// <summary>
            /// A missing file yields an empty string, which callers cannot tell apart from an
            /// existing empty file.
            /// </summary>
            public  static string getStringFromFile(string aFilePath)
            {
                if (!doFileExist(aFilePath))
                    return "";

                // The read is outside any try, so a failure after the existence check, such as a
                // permission error or the file being removed, propagates to the caller.
                return System.IO.File.ReadAllText(aFilePath);
            }
        }//----------------ELFileUtil------------------------------ - - -- -- -- - -

        //-----------Map------------------------------------- - - -- -- -- - -
        public class ELMap : ELCollection
        {
            /// <summary>
            /// Entries stay sorted by the default string comparer, which fixes the order that
            /// getAllKeysN and getAllValuesN return.
            /// </summary>
            private SortedDictionary<string, ELObject> map_;
            public ELMap() : 
                base()
            {
                map_ = new SortedDictionary<string, ELObject>();
            }
            public override int count()
            {
                return map_.Count;
            }
            /// <summary>
            /// Returns the live dictionary, not a copy; changes made through it are seen by every
            /// other method of the map.
            /// </summary>
            public SortedDictionary<string, ELObject> getDictionary()
            {
                return map_;
            }
            /// <summary>
            /// TryGetValue leaves rVal null on a miss, so a missing key and a key stored with a
            /// null value both return null; a null key throws ArgumentNullException from the
            /// dictionary.
            /// </summary>
            public ELObject getValueForKey(string key)
            {
                ELObject rVal = null;
                map_.TryGetValue(key, out rVal);
                return rVal;
            }

            /// <summary>
            /// Adds a new key or overwrites an existing one, so repeated calls with the same key
            /// keep only the last value; null values are stored as given.
            /// </summary>
            public void setKeyValue(string key, ELObject value)
            {
                ELObject existing;
                if (!map_.TryGetValue(key, out existing))
                {
                    map_.Add(key, value);
                }
                else
                {
                    map_[key] = value;
                }
            }

            public void deleteValueForKey(string key)
            {
                map_.Remove(key);
            }

            /// <summary>
            /// Returns null, not an empty array, when the map is empty, so callers must check
            /// before iterating. Each key, in sorted order, is wrapped in a new ELString.
            /// </summary>
            public ELArray getAllKeysN()
            {
               
                int size = count();
                if (size == 0)
                    return null;

                ELArray ret = new ELArray(size);

                foreach(String key in map_.Keys)
                {
                    ELString elString = new ELString(key);
                    ret.addValue(elString);

                }
                return ret;
            }

            public override int getCID()
            {
                return 51;
            }

            /// <summary>
            /// The array holds the same ELObject instances as the map, so a change to one is seen
            /// through both. addValue drops values stored as null, so the array can be shorter than
            /// count().
            /// </summary>
            public ELArray getAllValuesN()
            {
                int size = count();
                if (size == 0)
                    return null;
                ELArray ret = new ELArray(size);
                foreach (ELObject val in map_.Values)
                {
                    ret.addValue(val);

                }
                return ret;

            }
            public string debugVal()
            {
                return ("size of Map is = " + count());
            }

            public void emptyMap()
            {
                map_.Clear();
            }

            ~ELMap()
            {
                emptyMap();
            }

            /// <summary>
            /// Chooses the unboxing type from the class id because a boxed value unboxes only to
            /// its exact type. Example: an ELInt(7) has id 13, unboxes as int and returns 7.0. Ids
            /// not listed fall to the long unbox, which fits ELLong but throws InvalidCastException
            /// for bool, string, short or ELIntU values.
            /// </summary>
            public double getRealValue(string aKey,double aDefVal)
            {
                ELObject val = getValueForKey(aKey);
                if (val == null)
                    return aDefVal;
                switch (val.getCID())
                {
                    case 15:
                        return (float)val.getDynValue();

                    case 16:
                        return (double)val.getDynValue();

                    case 13:
                        return (int)val.getDynValue();

                    default:
                        return (long)val.getDynValue();

                }
            }

            /// <summary>
            /// Floats and doubles are truncated toward zero, so 2.9 gives 2 and -2.9 gives -2; a
            /// bool gives 1 or 0. The default branch unboxes as long, so unlisted types throw
            /// InvalidCastException as they do in getRealValue.
            /// </summary>
            public long getDiscreteValue(string aKey, long aDefVal)
            {
                ELObject val = getValueForKey(aKey);
                if (val==null)
                    return aDefVal;
                switch (val.getCID())
                {
                    case 15:

                        return ((long)(float)val.getDynValue());

                    case 16:

                        return ((long)(double)val.getDynValue());

                    case 17:
                        return ((long)val.getDynValue());

                    case 13:
                        return (int)val.getDynValue();

                    case 11:
                        return (((bool)(val.getDynValue())==true) ? 1 : 0);

                    default:
                        return (long)val.getDynValue();

                }

            }

            /// <summary>
            /// Matches id 19 only, so an ELPath, whose id is 20, returns aDefVal even though it
            /// derives from ELString.
            /// </summary>
            public string getStringValueForKey(string aKey,string aDefVal = "")
            {
                ELObject str = getValueForKey(aKey);
                if (str!=null && str.getCID() == 19) {
                    return ((ELString)str).getValue();
                }
                return aDefVal;
            }
            /// <summary>
            /// True for any nonzero discrete value; floats are truncated first, so a stored 0.5
            /// gives false.
            /// </summary>
            public bool getBoolValueForKey(string aKey, long aDefVal = 0)
            {
                if (getDiscreteValue(aKey, aDefVal) != 0)
                    return true;
                return false;

            }
            /// <summary>
            /// Narrows the long result to int; in an unchecked context the high bits are dropped,
            /// so a stored 4294967297 comes back as 1.
            /// </summary>
            public int getIntValueForKey(string aKey, int aDefVal = 0)
            {
                return (int)getDiscreteValue(aKey, aDefVal);
            }
            /// <summary>
            /// Same computation as getIntValueForKey; no unsigned conversion takes place, and
            /// aDefVal has no default here.
            /// </summary>
            public int getUIntValueForKey(string aKey, int aDefVal)
            {
                return (int)getDiscreteValue(aKey, aDefVal);
            }

            /// <summary>
            /// Reads through getRealValue as double and narrows back to float, so a stored double
            /// can lose precision.
            /// </summary>
            public float getFloatValueForKey(string aKey, float aDefVal = 0)
            {
                return (float)getRealValue(aKey, aDefVal);
            }
            public double getDoubleValueForKey(string aKey, double aDefVal = 0.0)
            {
                return getRealValue(aKey, aDefVal);
            }
            public long getLongValueForKey(string aKey,long aDefVal = 0)
            {
                return getDiscreteValue(aKey, aDefVal);
            }
            /// <summary>
            /// Identical to getLongValueForKey; both return the full long from getDiscreteValue.
            /// </summary>
            public long getLongLongValueForKey(string aKey, long aDefVal = 0)
            {
                return getDiscreteValue(aKey, aDefVal);
            }

        }
        //-----------Map------------------------------------- - - -- -- -- - -



        //-----------Map------------------------------------- - - -- -- -- - -
        public class ELMapI : ELCollection
        {
            /// <summary>
            /// Integer keys kept in ascending numeric order, which sets the order of getAllKeysN
            /// and getAllValuesN.
            /// </summary>
            private SortedDictionary<int, ELObject> map_;

            public ELMapI() : 
                base()
            {
                map_ = new SortedDictionary<int, ELObject>();
            }

            /// <summary>
            /// Returns the live dictionary, as ELMap.getDictionary does.
            /// </summary>
            public  SortedDictionary<int, ELObject> getDictionary()
            {
                return map_;
            }

            public  override int count()
            {
                return map_.Count;
            }

            /// <summary>
            /// Null for a missing key or for a key stored with a null value.
            /// </summary>
            public  ELObject getValueForKey(int key)
            {
                ELObject rVal = null;
                map_.TryGetValue(key, out rVal);
                return rVal;

            }

            /// <summary>
            /// As in ELMap, float, double, int and long values unbox without an exception.
            /// </summary>
            public double getRealValue(int aKey, double aDefVal)
            {
                // A missing key or a stored null returns aDefVal before any unboxing is tried.
                ELObject val = getValueForKey(aKey);
                if (val == null)
                {
                    return aDefVal;
                }
                switch (val.getCID())
                {
                    case 15:
                        return (float)val.getDynValue();

                    case 16:
                        return (double)val.getDynValue();

                    case 13:
                        return (int)val.getDynValue();

                    default:
                        return (long)val.getDynValue();

                }
            }

            /// <summary>
            /// Converts as ELMap.getDiscreteValue does: float and double truncate toward zero, and
            /// a bool gives 1 or 0.
            /// </summary>
            public long getDiscreteValue( int aKey, long aDefVal)
            {
                ELObject val = getValueForKey(aKey);
                if (val == null)
                {
                    return aDefVal;
                }
                // This has no explicit long case. A long is handled by the default branch.
                switch (val.getCID())
                {
                    case 11:
                        return (((bool)(val.getDynValue())==true) ? 1 : 0);

                    case 15:
                        return ((long)(float)val.getDynValue());

                    case 16:
                        return ((long)(double)val.getDynValue());

                    case 13:
                        return (int)val.getDynValue();

                    default:
                        return (long)val.getDynValue();

                }

            }

            /// <summary>
            /// Adds or overwrites, so the last value set for a key wins.
            /// </summary>
            public void setKeyValue(int key, ELObject value)
            {
                ELObject result;
                if (!map_.TryGetValue(key, out result))
                {
                    map_.Add(key, value);
                }
                else
                {
                    map_[key] = value;
                }
            }
             

            public void deleteValueForKey(int key)
            {
                map_.Remove(key);
            }
           
            /// <summary>
            /// Returns null when the map is empty; otherwise each key becomes a new ELInt, in
            /// ascending order.
            /// </summary>
            public  ELArray getAllKeysN()
            {
                int size = count();
                if (size == 0)
                    return null;

                ELArray ret = new ELArray(size);
                foreach (int key in map_.Keys)
                {
                    ELInt elInt = new ELInt(key);
                    ret.addValue(elInt);

                }
               return ret;
            }
            /// <summary>
            /// Shares the stored instances and skips null values, as ELMap.getAllValuesN does.
            /// </summary>
            public  ELArray getAllValuesN()
            {
                int size = count();
                if (size == 0)
                    return null;
                ELArray ret = new ELArray(size);
                foreach (ELObject val in map_.Values)
                {
                    ret.addValue(val);

                }
                return ret;

            }

            public  void ChangeAllValues(float countFact)
            {
                foreach (KeyValuePair<int, ELObject> kvp in map_)
                {
                    
                }
            }

            public void emptyMap()
            {
                map_.Clear();
            }

            ~ELMapI()
            {
                emptyMap();
            }

            private string debugVal()
            {
                return ("size of Map is = " + count());
            }
           
            /// <summary>
            /// Matches id 19 only, so ELPath values return aDefVal. This getter and those below
            /// take no default arguments, so callers always pass aDefVal.
            /// </summary>
            public string getStringValueForKey(int aKey, string aDefVal)
            {
                ELObject str = getValueForKey(aKey);
                if (str != null && str.getCID() == 19)
                {
                    return ((ELString)str).getValue();
                }
                return aDefVal;
            }
            /// <summary>
            /// Nonzero after truncation means true; a stored 0.5f gives false.
            /// </summary>
            public bool getBoolValueForKey(int aKey, long aDefVal)
            {
                if (getDiscreteValue(aKey, aDefVal) != 0)
                    return true;
                return false;

            }
            /// <summary>
            /// Narrowing to int keeps only the low 32 bits in an unchecked context.
            /// </summary>
            public int getIntValueForKey(int aKey, int aDefVal)
            {
                return (int)getDiscreteValue(aKey, aDefVal);
            }
            public int getUIntValueForKey(int aKey, int aDefVal)
            {
                return (int)getDiscreteValue(aKey, aDefVal);
            }

            /// <summary>
            /// Narrows the double from getRealValue to float.
            /// </summary>
            public float getFloatValueForKey(int aKey, float aDefVal)
            {
                return (float)getRealValue(aKey, aDefVal);
            }
            public double getDoubleValueForKey(int aKey, double aDefVal)
            {
                return getRealValue(aKey, aDefVal);
            }
            public long getLongValueForKey(int aKey, long aDefVal)
            {
                return getDiscreteValue(aKey, aDefVal);
            }
            public long getLongLongValueForKey(int aKey, long aDefVal)
            {
                return getDiscreteValue(aKey, aDefVal);
            }

        }

        //-----------------------------ELObject---- - - -- -- -- - -
        public class ELObject
        {
            /// <summary>
            /// Read only by the base getDynValue; the wrapper subclasses override getDynValue to
            /// return their own typed field, boxed.
            /// </summary>
            object dynVal_;
            /// <summary>
            /// Reports whether this value comes before anObj in the requested order; the base
            /// returns false, and subclasses without an override, such as ELBool and ELNull, keep
            /// that result.
            /// </summary>
            public virtual bool compare(ELObject anObj, bool isCaseSensitive, bool isDescending)
            {
                return false;
            }
            /// <summary>
            /// Class id the map getters switch on to pick an unboxing type; -1 for the base class.
            /// </summary>
            public virtual int getCID()
            {
                return -1;
            }
            public virtual object getDynValue()
            {
                return dynVal_;
            }
        }
        //---------------ELObject------------------------------------- - - -- -- -- - -
        //-----------------------------ELNull---- - - -- -- -- - -
        internal class ELNull : ELObject
        {
            public ELObject getValue()
            {
                return null;
            }
            public override int getCID()
            {
                return 10;
            }
        }
        //---------------ELNull------------------------------------- - - -- -- -- - -
        //-----------------------------ELBool---- - - -- -- -- - -
        internal class ELBool : ELObject
        {
            public bool bool_;
            public ELBool(bool pBool)
            {
                bool_ = pBool;
            }
            public bool getValue()
            {
                return bool_;
            }
            public override int getCID()
            {
                return (11);
            }
            /// <summary>
            /// Boxes as bool, which case 11 in the map getters unboxes to give 1 or 0.
            /// </summary>
            public override object getDynValue()
            {
                return bool_;
            }
        }
        //---------------ELBool------------------------------------- - - -- -- -- - -
        //-----------------------------ELShort---- - - -- -- -- - -
        internal class ELShort : ELObject
        {
            public short short_;

            /// <summary>
            /// Private, so instances can only be created inside this class.
            /// </summary>
            private ELShort(short pShort)
            { 
                short_ = pShort;
            }
            public short getValue()
            {
                return short_;
            }
            public override int getCID()
            {
                return (12);
            }
            /// <summary>
            /// True when this value comes first: smaller in ascending order, larger when
            /// isDescending. isCaseSensitive is ignored, and anObj must be an ELShort or the cast
            /// throws. Example: 3 against 5, ascending, gives true.
            /// </summary>
            public override bool compare(ELObject anObj, bool isCaseSensitive, bool isDescending)
            {
                if (isDescending)
                {
                    return short_ > ((ELShort)anObj).short_;

                }
                return short_ < ((ELShort)anObj).short_;
            }
            public override object getDynValue()
            {
                return short_;
            }
        }
        //---------------ELShort------------------------------------- - - -- -- -- - -
        //-----------------------------ELInt---- - - -- -- -- - -
        internal class ELInt : ELObject
        {
            public int int_;
            public ELInt(int pInt)
            {
                int_ = pInt;
            }
            public int getValue()
            {
                return int_;
            }
            public override int getCID()
            {
                return (13);
            }
            /// <summary>
            /// Same ordering rule as ELShort.compare, applied to int values.
            /// </summary>
            public override bool compare(ELObject anObj, bool isCaseSensitive, bool isDescending)
            {
                if (isDescending)
                {
                    return int_ > ((ELInt)anObj).int_;
                }
                return int_ < ((ELInt)anObj).int_;
            }
            /// <summary>
            /// Boxes as int, which matches case 13 in the map getters.
            /// </summary>
            public override object getDynValue()
            {
                return int_;
            }
        }
        //---------------ELInt------------------------------------- - - -- -- -- - -
        //-----------------------------ELIntU---- - - -- -- -- - -
        internal class ELIntU : ELObject
        {
            public int int_;
            private ELIntU(int pInt)
            {
                int_ = pInt;
            }
            public int getValue()
            {
                return int_;
            }
            public override int getCID()
            {
                return (14);
            }
            public override bool compare(ELObject anObj, bool isCaseSensitive, bool isDescending)
            {
                if (isDescending)
                {
                    return int_ > ((ELIntU)anObj).int_;
                }
                return int_ < ((ELIntU)anObj).int_;
            }
            public override object getDynValue()
            {
                return int_;
            }
        }
        //---------------ELIntU------------------------------------- - - -- -- -- - -
        //-----------------------------ELFloat---- - - -- -- -- - -
        internal class ELFloat : ELObject
        {

            public float float_;
            public ELFloat(float pFloat)
            {
                float_ = pFloat;
            }
            public float getValue()
            {
                return float_;
            }
            public override int getCID()
            {
                return (15);
            }
            /// <summary>
            /// If either value is NaN both comparisons are false, so a NaN never comes before any
            /// other value in either order.
            /// </summary>
            public override bool compare(ELObject anObj, bool isCaseSensitive, bool isDescending)
            {
                if (isDescending)
                {
                    return float_ > ((ELFloat)anObj).float_;
                }
                return float_ < ((ELFloat)anObj).float_;
            }
            /// <summary>
            /// Boxes as float, which matches case 15 in the map getters.
            /// </summary>
            public override object getDynValue()
            {
                return float_;
            }
        }
        //---------------ELFloat------------------------------------- - - -- -- -- - -
        //-----------------------------ELDouble---- - - -- -- -- - -
        internal class ELDouble : ELObject
        {
            public double double_;
            public ELDouble(double pDouble)
            {
                double_ = pDouble;
            }
            public double getValue()
            {
                return double_;
            }
            public override int getCID()
            {
                return (16);
            }
            /// <summary>
            /// Same rule as ELFloat.compare, including false for NaN.
            /// </summary>
            public override bool compare(ELObject anObj, bool isCaseSensitive, bool isDescending)
            {
                if (isDescending)
                {
                    return double_ > ((ELDouble)anObj).double_;
                }
                return double_ < ((ELDouble)anObj).double_;
            }
            public override object getDynValue()
            {
                return double_;
            }
        }
        //---------------ELDouble------------------------------------- - - -- -- -- - -
        //-----------------------------ELLong---- - - -- -- -- - -
        internal class ELLong : ELObject
        {
            public long long_;
            public ELLong(long pLong)
            {
                long_ = pLong;
            }
            public long getValue()
            {
                return long_;
            }
            public override int getCID()
            {
                return (17);
            }
            public override bool compare(ELObject anObj, bool isCaseSensitive, bool isDescending)
            {
                if (isDescending)
                {
                    return long_ > ((ELLong)anObj).long_;
                }
                return long_ < ((ELLong)anObj).long_;
            }
            /// <summary>
            /// Boxes as long, which the map getters unbox directly in case 17 and in their default
            /// branch.
            /// </summary>
            public override object getDynValue()
            {
                return long_;
            }
        }
        //--------------ELLong-------------------------------------- - - -- -- -- - -
        //-----------------------------ELString---- - - -- -- -- - -
        internal class ELString : ELObject
        {
            public string string_;
            public ELString(string pStr)
            {
                string_ = pStr;
            }
            public virtual string getValue()
            {
                return string_;
            }
            public override int getCID()
            {
                return (19);
            }
            /// <summary>
            /// Uses string.CompareTo, a culture-sensitive comparison, whatever isCaseSensitive
            /// says; a null string_ throws NullReferenceException.
            /// </summary>
            public override bool compare(ELObject anObj, bool isCaseSensitive, bool isDescending)
            {
                ELString other = (ELString)anObj;
                if (isDescending)
                {
                    return (string_.CompareTo(other.string_)>0);
                }
                return (string_.CompareTo(other.string_)<0);
            }
            public override object getDynValue()
            {
                return string_;
            }
        };
        //---------------ELString------------------------------------- - - -- -- -- - -
        //-----------------------------ELPath---- - - -- -- -- - -
        internal class ELPath : ELString
        {
            /// <summary>
            /// Set only by the two-argument constructor; otherwise null.
            /// </summary>
            public string fileName_;
            private ELPath(string aPath) : 
                base(aPath)
            {
            }
            private ELPath(string aPath, string aFileName) : 
                base(aPath)
            {
                fileName_ = aFileName;
            }
            /// <summary>
            /// Returns the path passed to the base constructor, as ELString.getValue does.
            /// </summary>
            public override string getValue()
            {
                return string_;
            }
            /// <summary>
            /// Differs from ELString's 19, so the string getters in ELMap and ELMapI do not return
            /// ELPath values.
            /// </summary>
            public override int getCID()
            {
                return 20;
            }
            public virtual string getFileName()
            {
                return fileName_;
            }
            public virtual string toStr()
            {
                return string_;
            }

        }

        //-----------------------------ELCollection = ------------------------------------- - - -- -- -- - -
        public abstract class ELCollection : ELObject
        {
            /// <summary>
            /// Number of elements or entries; ELArray, ELMap and ELMapI implement it over their
            /// backing collections.
            /// </summary>
            public abstract int count();

        }
        //---------------------------ELCollection----------------------------------- - - -- -- -- - -
