using Midabex.Model;
using Midabex.Util;

using UnityEngine;
using UnityEngine.UI;

using Error = Midabex.Util.GameObjectChecker.FailAction;

[RequireComponent(typeof(Image))]
public class ColorAnimator : MonoBehaviour {
    private Image _image;

    public Color StartColor;
    public Color EndColor;

    public float Period;

    private TimeManagement _timeManagement;
    private float _time;

    void Start () {
        // cogemos el componente
        _image = GetComponent<Image>();

        // timeManagement
        SimulationModel simulation = GameMgr.Instance.GameModel.Simulation;
        _timeManagement = simulation.TimeManagement;

        // nos registramos a los eventos de inicio y fin de guerra
        simulation.WarStarted += SimulationOnWarStarted;
        simulation.WarEnded += SimulationOnWarEnded;

        // en función de las guerras que haya activas, activamos o desactivamos el Image
        gameObject.SetActive(simulation.GetActiveWars() > 0);

        _time = 0;
    }

    private void SimulationOnWarEnded(object sender, WarEventArgs warEventArgs) {
        WarManager warManager = (WarManager)sender;

        if (warManager.GetActiveWars() == 0) {
            // no queda ninguna guerra => desactivamos el componente
            gameObject.SetActive(false);
        }
    }

    private void SimulationOnWarStarted(object sender, WarEventArgs warEventArgs) {
        WarManager warManager = (WarManager)sender;

        if (warManager.GetActiveWars() > 0) {
            // alguna guerra se ha activado 
            gameObject.SetActive(true);
        }
    }

    // ejecutamos 
    private void Update() {
        _time += _timeManagement.Delta;

        if (_time > Period) {
            _time = 0;

            // invertimos los colores inicial y final
            Color temp = StartColor;
            StartColor = EndColor;
            EndColor = temp;
        }

        _image.color = Color.Lerp(StartColor, EndColor, _time/Period);
    }
}
