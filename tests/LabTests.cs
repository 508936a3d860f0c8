using UnityEngine;
using Xunit;

public class LabTests : EngineTest
{
	[Fact]
	public void HeatLabBurnerRaisesThermometerAndSwitchingOffLoadsAR02()
	{
		var ice = Make<MeshMorpher>("IceCube");
		var flame = Make<ParticleSystem>("Flame");
		var lab = Scene<AR01mainController>("Lab", c =>
		{
			c.burner = Make<UIToggle>("Burner");
			c.thermometer = Make<UISprite>("Thermometer");
			c.thermometer.fillAmount = 0f;
			c.flame = flame.gameObject;
			c.temperatureSwitch = new GameObject("Switch");
			c.iceCube = ice.gameObject;
			c.gasSound = c.gameObject.AddComponent<AudioSource>();
			c.gasSound.clip = AudioClip.Create("gas", 44100 * 60, 1, 44100, false);
		});
		Engine.Frame();

		lab.burner.value = true;
		UIToggle.current = lab.burner;
		lab.OnFire();
		Assert.True(flame.isPlaying);
		Assert.True(lab.gasSound.isPlaying);
		Assert.Equal(30f, ice.m_OneLoopLength);

		Engine.Run(4f);
		Assert.Equal(0f, lab.thermometer.fillAmount);
		Engine.Run(2f);
		Assert.InRange(lab.thermometer.fillAmount, 0.01f, 0.2f);
		Engine.Run(4f);
		Assert.InRange(lab.thermometer.fillAmount, 0.2f, 0.2493f);

		lab.OnMore();
		lab.OnMore();
		Assert.Equal(6f, lab.temperature);
		lab.OnLess();
		Assert.Equal(2.5f, lab.temperature);
		Engine.Frame();
		Assert.Equal(5f, lab.temperatureSwitch.transform.localEulerAngles.y, 3);

		lab.burner.value = false;
		lab.OnFire();
		Engine.Frame();
		Assert.Equal(0.165f, lab.thermometer.fillAmount);
		Assert.Equal("AR02", Application.loadedLevelName);
	}
}
