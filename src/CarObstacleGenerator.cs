/*
 * Spawns a randomly chosen car prefab at a randomly chosen start point every half second,
 * repeating indefinitely, and copies that point's position and rotation onto the car.
 */
using UnityEngine;
using System.Collections;

public class CarObstacleGenerator : MonoBehaviour
{
    public Transform[] StartPos;
    public GameObject[] cars;
    void Start()
    {
        StartCoroutine(CR_CreateVehicles());
        
    }
    public void CreateCar()
    {
        Transform startPoint = StartPos[Random.Range(0, StartPos.Length)].transform;
       GameObject car = Instantiate(cars[Random.Range(0, cars.Length)], startPoint.position, Quaternion.identity);
        car.transform.eulerAngles = new Vector3(-90, 0, 0);
        car.transform.eulerAngles = startPoint.eulerAngles;

    }
    IEnumerator CR_CreateVehicles()
    {
        yield return new WaitForSeconds(0.5f);
        CreateCar();
        // Restarting the coroutine repeats the wait-and-spawn cycle.
        StartCoroutine(CR_CreateVehicles());
    }

}
