namespace Pada1.Utils
{
	public interface IFPSListener
	{
		void OnFPSChanged(float fps);

		/// <param name="fpsScale">0 under the low limit, 1 under the medium limit, 2 under the high limit, 3 otherwise</param>
		void OnFPSScaleChanged(int fpsScale);
	}
}
