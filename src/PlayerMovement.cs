/*
 * Moves the locally owned player. Update checks grounding, reads input and orbits the camera.
 * FixedUpdate applies the stored direction as velocity. Input flows through Move into
 * moveDirection, which each physics step reads. Copies owned by other clients have their camera
 * switched off and skip all input.
 */
using UnityEngine;
using Photon.Pun;

public class PlayerMovement : MonoBehaviourPunCallbacks
{
    public float speedPlayer = 10f;
    public float jumpForce = 10f;
    public float sensitivityX = 100f;
    public float sensitivityY = 100f;
    private float verticalRotation = 0f;
    public float verticalRotationLimit = 80f;
    public float cameraDistance = 5f;
    private Rigidbody rb;
    public Transform cameraTransform;
    private bool isGrounded;
    public float groundCheckDistance = 1.1f;
    private Vector3 moveDirection;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        // Stops physics from tipping the body; turning happens only through transform.Rotate in
        // HandleCamera.
        rb.constraints = RigidbodyConstraints.FreezeRotation;
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;

        if (!photonView.IsMine)
        {
            this.cameraTransform.gameObject.SetActive(false);
        }
    }

    void Update()
    {
        if (photonView.IsMine)
        {
            CheckGround();
            PlayerInput();
            HandleCamera();
        }
    }

    void FixedUpdate()
    {
        if (photonView.IsMine)
        {
            // Keeps the vertical velocity so gravity and jump impulses still act; only x and z are
            // overwritten.
            rb.linearVelocity = new Vector3(moveDirection.x * speedPlayer, rb.linearVelocity.y, moveDirection.z * speedPlayer);
        }
    }

    private void PlayerInput()
    {
        float moveX = Input.GetAxis("Horizontal");
        float moveZ = Input.GetAxis("Vertical");

        Vector3 moveDirection = new Vector3(moveX, 0, moveZ);
        // Makes movement camera-relative, and dropping the upward part keeps camera pitch from
        // pushing the player into the ground or air.
        moveDirection = cameraTransform.TransformDirection(moveDirection);
        moveDirection.y = 0;

        Move(moveDirection);
        
        if (Input.GetKeyDown(KeyCode.Space) && isGrounded)
        {
            Jump();
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }
    }

    private void HandleCamera()
    {
        float mouseX = Input.GetAxis("Mouse X") * sensitivityX * Time.deltaTime;
        float mouseY = -Input.GetAxis("Mouse Y") * sensitivityY * Time.deltaTime;

        transform.Rotate(0, mouseX, 0);

        verticalRotation += mouseY;
        // With a limit of 80, pitch stays between -80° and 80°.
        verticalRotation = Mathf.Clamp(verticalRotation, -verticalRotationLimit, verticalRotationLimit);

        cameraTransform.localEulerAngles = new Vector3(verticalRotation, 0, 0);
        // Puts the camera cameraDistance units behind the player along its own view direction,
        // giving a third-person orbit.
        cameraTransform.position = transform.position - cameraTransform.forward * cameraDistance;
    }

    private void Move(Vector3 direction)
    {
        moveDirection = direction;
    }

    private void Jump()
    {
        rb.AddForce(Vector3.up * jumpForce, ForceMode.Impulse);
        isGrounded = false;
    }

    private void CheckGround()
    {
        // By default the ray reaches 1.1 units down from the pivot, so only ground just below the
        // player counts.
        isGrounded = Physics.Raycast(transform.position, Vector3.down, groundCheckDistance);
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Ground"))
        {
            isGrounded = true;
        }
    }
}
