/*
 * Lifecycle, apply, default and load/save completion hooks for configuration data.
 */
namespace Push.Config
{
	public interface IConfigData
	{
		// Methods
		
		void Initialize();
		void Deinitialize();
		
		void ApplyConfig();
		void SetDefaultConfig();
		
		// Events
		void OnLoadCompleted();
		void OnSaveCompleted();
	}
}
