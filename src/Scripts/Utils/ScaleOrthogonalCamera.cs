using UnityEngine;

// Detecta o AspectRatio resultante da tela e modifica o campo de visao da câmera
// de acordo ao seu proprio aspectRatio 
public class ScaleOrthogonalCamera : MonoBehaviour {
    #region public fields

    public float m_heigth;
    public float m_width;

    #endregion public fields

    private float _orthoSize;

    #region UnityInit

    /// <summary>
    /// Sizing runs once at start and does not follow later resolution changes.
    /// </summary>
    void Start() {
        if (camera != null) {
            // Verifica se a camera esta ortogonal
            if (camera.isOrthoGraphic) {
                UpdateCameraSize();
            } else {
                // Se nao estiver, imprime um erro para que seja corrigido...
                Debug.LogError("Camera is NOT orthogonal. You can't size it!");
            }
        }
    }

    #endregion UnityInit

    #region Private methods

    /// <summary>
    /// New size = current size × (design ratio / screen ratio). If the ratio calls return 1.5 and
    /// 1.2, size 5 becomes 6.25. The current size is read each time, so repeated calls compound.
    /// </summary>
    void UpdateCameraSize() {
        _orthoSize = camera.orthographicSize;
        float screenAspectRatio = AspectRatio.GetAspectRatioValue(m_width, m_heigth) / AspectRatio.GetAspectRatioScreen();
        camera.orthographicSize = _orthoSize * screenAspectRatio;
    }

    #endregion Private methods
}
