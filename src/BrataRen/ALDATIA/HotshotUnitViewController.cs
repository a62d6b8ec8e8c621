/*
 * Each frame, hands this object back to the object pool once its position leaves the box x −9..9,
 * y −10..18.
 */
using UnityEngine;

namespace BrataRen.ALDATIA
{
	public class HotshotUnitViewController : ViewController
	{
		void Update()
		{
			bool isInYAxis = transform.position.y >= -10 && transform.position.y <= 18;
			bool isInXAxis = transform.position.x <= 9 && transform.position.x >= -9;

			bool isInCamera = isInYAxis && isInXAxis;

			if(!isInCamera)
			{
				ObjectPool.GetInstance().ReturnObject(gameObject);
			}
		}
	}
}
