/*
 * Implementers receive the list of DetectedObject items that a detection area reports.
 */
using System.Collections.Generic;
public interface IDetectionAreaHandler
{
    void ReceiveDetectedObjects(List<DetectedObject> objects);    
}
