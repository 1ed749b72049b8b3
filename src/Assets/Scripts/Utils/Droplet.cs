/*
 * Drives a droplet sprite and its child "Quad" effect. While active, it falls 15 units per second.
 * After a 2-second life it spends 0.3 seconds shrinking to half size, fading out and lowering the
 * effect's _BumpAmt from 30 to 0, then sets IsDead. Setting IsActive to true resets the timers and
 * visuals.
 */
using UnityEngine;

public class Droplet : MonoBehaviour {
    private const float LIFETIME = 2.0f;
    private const float DEATHTIME = 0.3f;

    private float _lifeTime;
    private float _deathTime;
    private bool _isActive;

    public bool IsActive {
        get {
            return _isActive;
        }
        set {
            // The GameObject's active state is switched on and off along with the flag.
            _isActive = value;
            gameObject.SetActive(_isActive);
            if (_isActive) {
                _lifeTime = LIFETIME;
                _deathTime = 0;
                Sprite.transform.localScale = new Vector3(1, 1, 1);
                Sprite.color = new Color(1, 1, 1, 1);
                Material.SetInt("_BumpAmt", 30);
                IsDead = false;
            }
        }
    }

    public int Layer {
        get {
            return gameObject.layer;
        }
        set {
            gameObject.layer = value;
            // The child effect needs the same layer as the droplet.
            Effect.layer = value;
        }
    }

    public bool IsDead { get; private set; }
    public SpriteRenderer Sprite { get; private set; }
    public Material Material { get; private set; }
    public GameObject Effect { get; private set; }

    void Awake() {
        Sprite = gameObject.GetComponent<SpriteRenderer>();
        Effect = transform.FindChild("Quad").gameObject;
        Material = Effect.GetComponent<MeshRenderer>().material;
        Effect.GetComponent<MeshRenderer>().sortingOrder = 4;
        IsActive = false;
    }

    void Update() {
        if (!IsActive)
            return;

        transform.Translate(0, - 15 * Time.deltaTime, 0);

        if (_deathTime > 0) {
            _deathTime -= Time.deltaTime;
            if (_deathTime < 0) {
                _deathTime = 0;
                IsDead = true;
            }
            // Progress is 1 - remaining/0.3. With 0.15 left, that gives progress 0.5, size 0.75,
            // alpha 0.5 and bump 15.
            var size = Mathf.Lerp(1f, 0.5f, 1f - (_deathTime / DEATHTIME));
            Sprite.transform.localScale = new Vector3(size, size, size);
            Sprite.color = new Color(1, 1, 1, Mathf.Lerp(1f, 0f, 1f - (_deathTime / DEATHTIME)));
            Material.SetInt("_BumpAmt", (int)(Mathf.Lerp(30f, 0f, 1f - (_deathTime / DEATHTIME))));
        }
        else {
            _lifeTime -= Time.deltaTime;

            // After death, _deathTime stays at 0, so this branch counts the life down again. Only
            // IsActive clears IsDead.
            if (_lifeTime < 0) {
                _lifeTime = LIFETIME;
                _deathTime = DEATHTIME;
            }
        }
    }
}
