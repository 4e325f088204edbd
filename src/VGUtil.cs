/*
 * Language code conversions and small parsing helpers. getLanguageCodeFromString accepts each code
 * with or without a leading underscore and maps anything unknown to English;
 * getLanguageStringFromCode goes the other way, and getLanguageCode turns that into a suffix that
 * is empty for English. The instance methods build document-directory paths for stores and
 * resources on first use and cache them.
 */
using System;
using System.Globalization;


public class VGUtil : ELObject
{
	private string sStorePath_ = "";
	private string sResourcePath_ = "";
	
	/// <summary>
	/// Built on the first call from the document directory path plus _meta/ and kept in the field
	/// for later calls.
	/// </summary>
	public string getStoresPath ()
	{
		if (sStorePath_.Equals ("")) {
			
			sStorePath_ = ELFileUtil.getDocumentDirectoryPath();
			sStorePath_ += "_meta/";		
		}
		return sStorePath_;
	}
	
	string getResourcesPath ()
	{
		// Same caching as getStoresPath, with server_resources/ appended.
		if (sResourcePath_.Equals ("")) {
			
			sResourcePath_ = ELFileUtil.getDocumentDirectoryPath ();
			sResourcePath_ += "server_resources/";
		}
		return sResourcePath_;
	}
	
	/// <summary>
	/// Example: fr and _fr both give French; ja, jp, _ja and _jp all give Japanese; zh gives
	/// traditional while zh_hant has its own code; null or any unlisted string gives English.
	/// </summary>
	public static kVGLangugaeCode getLanguageCodeFromString (string langCode)
    {
        if (  langCode == "zh_smpl" || langCode == "_zh_smpl") {
            return kVGLangugaeCode.kVGLangugaeCode_zh_simplified;
        } else if (  langCode == "fr" || langCode == "_fr") {
            return kVGLangugaeCode.kVGLangugaeCode_fr;
        } else if (  langCode == "it" || langCode == "_it") {
            return kVGLangugaeCode.kVGLangugaeCode_it;
        } else if (  langCode == "de" || langCode == "_de") {
            return kVGLangugaeCode.kVGLangugaeCode_de;
        } else if (  langCode == "es" || langCode == "_es") {
            return kVGLangugaeCode.kVGLangugaeCode_es;
        } else if (  langCode == "ru" || langCode == "_ru") {
            return kVGLangugaeCode.kVGLangugaeCode_ru;
        } else if (  langCode == "ko" || langCode == "_ko") {
            return kVGLangugaeCode.kVGLangugaeCode_ko;
        } else if (  langCode == "hu" || langCode == "_hu") {
            return kVGLangugaeCode.kVGLangugaeCode_hu;
        } else if (  langCode == "pt" || langCode == "_pt") {
            return kVGLangugaeCode.kVGLangugaeCode_pt;
        } else if (  langCode == "ar" || langCode == "_ar") {
            return kVGLangugaeCode.kVGLangugaeCode_ar;
        } else if (  langCode == "th" || langCode == "_th") {
            return kVGLangugaeCode.kVGLangugaeCode_th;
        } else if (  langCode == "jp" || langCode == "ja"|| langCode == "_ja" ||  langCode == "_jp") {
            return kVGLangugaeCode.kVGLangugaeCode_jp;
        }  else if (  langCode == "zh" || langCode == "_zh") {
            return kVGLangugaeCode.kVGLangugaeCode_zh_traditional;
        } else if (  langCode == "_zh_hant" || langCode == "zh_hant") {
            return kVGLangugaeCode.kVGLangugaeCode_zh_hant;
        }
        else if (langCode == "_id" || langCode == "id")
        {
            return kVGLangugaeCode.kVGLangugaeCode_id;
        }
        else if (langCode == "_tr" || langCode == "tr")
        {
            return kVGLangugaeCode.kVGLangugaeCode_tr;
        }

	return kVGLangugaeCode.kVGLangugaeCode_en;
	}
	
	/// <summary>
	/// Returns codes without underscores; Japanese always comes back as jp, and English or any code
	/// not listed gives en.
	/// </summary>
	public static string getLanguageStringFromCode (kVGLangugaeCode langCode)
	{
		
        if (langCode == kVGLangugaeCode.kVGLangugaeCode_zh_simplified)
        {
            return "zh_smpl";
        }
        else if (langCode == kVGLangugaeCode.kVGLangugaeCode_fr)
        {
            return "fr";
        }
        else if (langCode == kVGLangugaeCode.kVGLangugaeCode_it)
        {
            return "it";
        }
        else if (langCode == kVGLangugaeCode.kVGLangugaeCode_de)
        {
            return "de";
        }
        else if (langCode == kVGLangugaeCode.kVGLangugaeCode_es)
        {
            return "es";
        }
        else if (langCode == kVGLangugaeCode.kVGLangugaeCode_ru)
        {
            return "ru";
        }
        else if (langCode == kVGLangugaeCode.kVGLangugaeCode_ko)
        {
            return "ko";
        }
        else if (langCode == kVGLangugaeCode.kVGLangugaeCode_hu)
        {
            return "hu";
        }
        else if (langCode == kVGLangugaeCode.kVGLangugaeCode_pt)
        {
            return "pt";
        }
        else if (langCode == kVGLangugaeCode.kVGLangugaeCode_ar)
        {
            return "ar";
        }

        else if (langCode == kVGLangugaeCode.kVGLangugaeCode_th)
        {
            return "th";
        }
        else if (langCode == kVGLangugaeCode.kVGLangugaeCode_jp)
        {
            return "jp";
        }
       
        else if (langCode == kVGLangugaeCode.kVGLangugaeCode_zh_hant)
        {
            return "zh_hant";
        }
        else if (langCode == kVGLangugaeCode.kVGLangugaeCode_zh_traditional)
        {
            return "zh";
        }
        else if (langCode == kVGLangugaeCode.kVGLangugaeCode_id)
        {
            return "id";
        }
        else if (langCode == kVGLangugaeCode.kVGLangugaeCode_tr)
        {
            return "tr";
        }
        return "en";
	}
	
	public static string getLanguageCode (kVGLangugaeCode aCode)
	{
		// Example: French gives _fr; English gives _en, which is then replaced by an empty suffix.
		string languStr = "_" + getLanguageStringFromCode (aCode);
		if (languStr.Equals ("_en")) {
			languStr = "";
		}
		return languStr;
	}
	
	public static string getStrField (string curRecord)
	{
		return curRecord;
	}
	
	public static int getIntField (string curRecord)
	{
		// Uses the current culture and throws FormatException on non-numeric text,
		// OverflowException outside the Int32 range and ArgumentNullException on null.
		return int.Parse (curRecord);
	}
	
	public static long getLongField (string curRecord)
	{
		return long.Parse (curRecord);
	}
	
	public static float getFloatField (string curRecord)
	{
		// The invariant culture keeps the dot as decimal separator whatever the device locale.
		return float.Parse (curRecord, CultureInfo.InvariantCulture);
	}
	
	public static string removeEscapeCharactors (string input)
	{
		// Removes every backslash, not only those forming escapes: a\"b becomes a"b and a\\b
		// becomes ab.
		input = input.Replace("\\","");
		return input;
	}
}
