/*
 * Routes the on-screen touch controls to the Control object. Awake binds the move and rotation
 * joysticks' direction callbacks to ShipMove and ShipRot, and Start applies the current operation
 * mode. Player.Instance.m_EasyOperation is shared global state: it decides which move method
 * handles input and which widgets are shown. Firing, move locking, free camera and slider rotation
 * are thin forwards to m_Controle.
 */
using UnityEngine;

public class AndroidControlePanel : MonoBehaviour {

	public OprationWidget m_MoveWidget;
	public OprationWidget m_RotationWidget;
	public GameObject m_LockB;
	public UnityEngine.UI.Button m_FireButton;



	public Control m_Controle;
	/// <summary>
	/// While true, Update calls Fire every frame.
	/// </summary>
	private bool m_AutoFire = false;

	void Awake () {
		m_MoveWidget.OnDirectionChangedCallback = ShipMove;
		m_RotationWidget.OnDirectionChangedCallback = ShipRot;
	}

	void Start () {
		OnOperationModeChanged();
	}
	
	void Update () {
		if(m_AutoFire) {
			Fire();
		}
	}

	public void SetAutoFire(bool autoFire) {
		m_AutoFire = autoFire;
	}

	public Control.ShipOprate ShipMove(Vector3 direction,int source) {
		// In free-camera mode the joystick pans the camera, and returning MOVE_UP makes the widget
		// light its up arrow.
		if (m_Controle.m_IsFreeCamera) {
			m_Controle.MoveCamera (direction);
			return Control.ShipOprate.MOVE_UP;
		}
        if (Player.Instance.m_EasyOperation) {
            return m_Controle.ShipEasyMove(direction, source);
        }
        return m_Controle.ShipMove(direction, source);
    }

    public Control.ShipOprate ShipRot(Vector3 direction, int source)
    {
         return m_Controle.ShipFoucs(direction, source);
    }

    public void Fire() {
		m_Controle.Fire (1);
	}
    public void LockMove() {
        m_Controle.m_LockMove = true;
    }
    public void UnLockMove() {
        m_Controle.m_LockMove = false;
    }

    public void SwitchOperationMode() {
        Player.Instance.m_EasyOperation = !Player.Instance.m_EasyOperation;
        OnOperationModeChanged();
    }

    /// <summary>
    /// Easy mode hides the rotation joystick and shows m_LockB, and normal mode does the reverse.
    /// </summary>
    private void OnOperationModeChanged() {
        if (Player.Instance.m_EasyOperation) {
            m_RotationWidget.gameObject.SetActive(false);
            m_LockB.SetActive(true);
        } else {
            m_RotationWidget.gameObject.SetActive(true);
            m_LockB.SetActive(false);
        }
    }

	public void SetFreeCamera(bool isFree) {
		m_Controle.SetFreeCamera (isFree);
	}

	/// <summary>
	/// Values within 0.01 of zero are ignored. Otherwise the sign picks the direction and the
	/// magnitude is passed on, so -0.5 calls ShipRotLeft(0.5, 0).
	/// </summary>
	public void OnRotChanged(float value) {
		float abs = Mathf.Abs(value);
		if (abs < 0.01) {
			return;
		}
		if (value > 0) {
			m_Controle.ShipRotRight (abs, 0);
		} else {
			m_Controle.ShipRotLeft (abs, 0);
        }
	}
}
