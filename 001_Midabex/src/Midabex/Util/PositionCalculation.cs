/*
 * Moves a UI element to a target anchored position and pushes it back inside its parent's rect on
 * any axis where it would stick out.
 */
using UnityEngine;

namespace Midabex.Util
{
	public class PositionCalculation
	{
		public static void SetPosition(RectTransform myTransform, RectTransform targetTransform)
		{
			SetPosition(myTransform, targetTransform.anchoredPosition);
		}

		public static void SetPosition(RectTransform myTransform, Vector2 targetPosition)
		{
			RectTransform canvasTransform = myTransform.parent as RectTransform;

			Vector2 size = myTransform.sizeDelta;

			var rect = new Rect {width = size.x, height = size.y, center = targetPosition};

			// The element's rect is centred on the target. For example, with a parent x-range of
			// −100..100, a width of 40 and a target x of 90, xMax is 110 and deltaMax is 10, so x
			// becomes 80. If both sides stick out, the min side wins.
			float deltaMin = canvasTransform.rect.min.x - rect.xMin;
			float deltaMax = rect.xMax - canvasTransform.rect.max.x;

			if (deltaMin > 0)
			{
				targetPosition.x += deltaMin;
			}
			else if (deltaMax > 0)
			{
				targetPosition.x -= deltaMax;
			}

			deltaMin = canvasTransform.rect.min.y - rect.yMin;
			deltaMax = rect.yMax - canvasTransform.rect.max.y;

			if (deltaMin > 0)
			{
				targetPosition.y += deltaMin;
			}
			else if (deltaMax > 0)
			{
				targetPosition.y -= deltaMax;
			}
			myTransform.anchoredPosition = targetPosition;
		}
	}
}
