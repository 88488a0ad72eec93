/*
 * Hides a navigating unit while it is inside a portal. Enter raises the agent's speed to MAX_SPEED
 * and hides the unit, and Exit restores the speed captured in Start. Units that are not
 * 3D-rendered switch Animator states; 3D-rendered ones toggle the sprite and shadow renderers.
 */
using Belmera.Game.NavGraph;
using UnityEngine;

public class PortalableUnit : MonoBehaviour
{
    [SerializeField]
    private bool is3dRendered = false;

    [SerializeField]
    private SpriteRenderer spriteRenderer = null;

    [SerializeField]
    private SpriteRenderer shadowRenderer = null;

    private const int MAX_SPEED = 10; 

    private NavGraphAgent agent = null;
    private Animator animator = null;

    private float normalSpeed = 0;

    public float AgentSpeed
    {
        get { return agent.Speed; }
        set{ agent.Speed = value; }
    }

    private void Start()
    {
        normalSpeed = 0;
        agent = GetComponent<NavGraphAgent>();
        animator = GetComponent<Animator>();
        // Captures the agent's starting speed for Exit to restore, so Start must run before Exit.
        normalSpeed = AgentSpeed;
    }

    public void Enter()
    {
        AgentSpeed = MAX_SPEED;
        if (!is3dRendered)
        {
            animator.Play("Invisible");
            return;
        }
        spriteRenderer.enabled = false;
        shadowRenderer.enabled = false;
    }

    public void Exit()
    {
        AgentSpeed = normalSpeed;
        if (!is3dRendered)
        {
            animator.Play("Run");
            return;
        }
        spriteRenderer.enabled = true;
        shadowRenderer.enabled = true;
    }
}
