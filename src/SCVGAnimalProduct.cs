/*
 * Extends a grid product with an animal type and an animal velocity, read as two extra integer
 * columns from the category's product table.
 */
using UnityEngine; 
using System.Data;
using LitJson;

public class SCVGAnimalProduct : SCVGGridProduct 
{
	 private int animal_type_;
    private int animal_velocity_;
	
	new public static int getQueryColCount()
	{
		// This must stay equal to the number of columns getQueryCols appends, because populate
		// indexes past the base columns.
		return SCVGProduct.getQueryColCount() + 2;
	}
	
	new public static string getQueryCols()
	{
		return SCVGProduct.getQueryCols() +
			",animal_type" +
				",animal_velocity";
	}

    public override void populate(ELSqliteDbManager aDbManager, System.Data.IDataReader aRowResult, ELSqliteStatus pSqliteStatus, object aParentRef, object aCustomObj)
    {
        base.populate( aDbManager, aRowResult, pSqliteStatus, aParentRef, aCustomObj );
        // Reading starts at SCVGProduct's column count, which is the same list getQueryCols builds
        // on, so the two reads line up with animal_type and then animal_velocity.
        int idx = SCVGProduct.getQueryColCount();
        animal_type_ = ELSqliteDbObject.getIntVal(aRowResult,idx++, 0);
        animal_velocity_ = ELSqliteDbObject.getIntVal(aRowResult,idx++, 0);
    }

    public int getAnimalType()
    {
        return animal_type_;
    }

    public int getAnimalVelocity()
    {
        return animal_velocity_;
    }
}
