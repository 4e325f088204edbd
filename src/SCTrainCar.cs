/*
 * Draws one train car and reports taps on it. The sprite is loaded from "Train/" plus a name built
 * from the car type and a colour suffix. A tap inside the sprite's world bounds opens the train
 * orders for that grid point.
 */
using System;
using UnityEngine;

public class SCTrainCar : MonoBehaviour
{
	private sc_kTrainCarsType carType_;

	private sc_kTrainCarsColorType carColor_;

	public int id;

	private string imagePath_;

	private string shadowPath_;

	private SpriteRenderer carSp_;

	public SpriteRenderer carShadowSp_;

	private static SCTrainCar trainCar_;

	private void Awake()
	{
		// Only the first car is stored as the shared instance; every car caches its renderer.
		if (trainCar_ == null)
		{
			trainCar_ = this;
		}
		carSp_ = GetComponent<SpriteRenderer>();
	}

	public static SCTrainCar getInstance()
	{
		return trainCar_;
	}

	public bool init()
	{
		return true;
	}

	public SCTrainCar()
	{
		// Defaults that hold until updateCarImage sets a car type.
		shadowPath_ = "shadow.png";
		imagePath_ = "animal_car_ref.png";
	}

	public void completedAnimationSequenceNamed(string name)
	{
	}

	public void updateCarImage(string path)
	{
		// Empty and bare ".png" names are skipped, leaving the current sprite.
		if (path == "" || path == ".png")
		{
			return;
		}
		Sprite activeSprite = Resources.Load<Sprite>("Train/" + path);
		if (carSp_ == null)
		{
			carSp_ = GetComponent<SpriteRenderer>();
		}
		// A missing resource also leaves the previous sprite in place.
		if (activeSprite != null)
		{
			carSp_.sprite = activeSprite;
		}
	}

	public void updateCarShadowImage(string path)
	{
	}

	/// <summary>
	/// For example, a crop fruit car with colour 2 loads "Train/crops_fruit_car_02"; an unknown
	/// type with a colour other than 2 or 3 builds "" and changes nothing.
	/// </summary>
	public void updateCarImage(sc_kTrainCarsType carType, sc_kTrainCarsColorType carColor)
	{
		string path = "";
		carType_ = carType;
		carColor_ = carColor;
		if (carType == sc_kTrainCarsType.sc_kMakerCarA)
		{
			path = "maker_carA";
			// imagePath_ keeps the "_ref" name; only path is used to load the sprite.
			imagePath_ = "maker_carA_ref";
		}
		else if (carType == sc_kTrainCarsType.sc_kMakerCarB)
		{
			path = "maker_carB";
			imagePath_ = "maker_carB_ref";
		}
		else if (carType == sc_kTrainCarsType.sc_kCropFruitCar)
		{
			path = "crops_fruit_car";
			imagePath_ = "crops_fruit_car_ref";
		}
		else if (carType == sc_kTrainCarsType.sc_kAnimalProductCar)
		{
			path = "animal_car";
			imagePath_ = "animal_car_ref";
		}
		else if (carType == sc_kTrainCarsType.sc_kBackCar)
		{
			path = "back_car";
			imagePath_ = "back_car_ref";
		}
		else
		{
			path = "";
		}
		// Colour 3 adds "_03" and colour 2 adds "_02". Any other colour adds nothing.
		path += ((carColor == sc_kTrainCarsColorType.sc_kCarColor3) ? "_03" : ((carColor == sc_kTrainCarsColorType.sc_kCarColor2) ? "_02" : ""));
		updateCarImage(path);
	}

	public sc_kTrainCarsType getCarType()
	{
		return carType_;
	}

	public sc_kTrainCarsColorType getCarColor()
	{
		return carColor_;
	}

	/// <summary>
	/// Returns true only when the tap hit this car, after the train orders are shown.
	/// </summary>
	public bool handleSingleTouchEvent(GridPoint modelPoint, Vector2 touchLocation)
	{
		bool isTouchHandled = false;
		if (isMyTouch(touchLocation))
		{
			SCGameState.sharedGameState(true).getTrainOrdersManager().showTrainOrders(modelPoint);
			isTouchHandled = true;
		}
		return isTouchHandled;
	}

	public bool isMyTouch(Vector2 pixelPoint)
	{
		// The screen point is converted with the main camera and its z dropped before testing the
		// sprite's bounds.
		Vector3 worldPoint = Camera.main.ScreenToWorldPoint(pixelPoint);
		Vector2 location = new Vector3(worldPoint.x, worldPoint.y);
		Bounds bounds = carSp_.bounds;
		return bounds.Contains(location);
	}

	public SpriteRenderer getCarImage()
	{
		return carSp_;
	}
}
