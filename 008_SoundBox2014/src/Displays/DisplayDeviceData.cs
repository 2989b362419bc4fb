namespace SoundBox2014.Displays
{
    /// <summary>
    /// Plain holder for one display device's strings; Name repeats across devices, so it cannot
    /// identify a device alone.
    /// </summary>
    class DisplayDeviceData
    {
        public string Name { get; set; }                 // unfortunately not unique
        public string DeviceString { get; set; }         // like 'Intel(R) G41 Express Chipset'
        public string DeviceId { get; set; }             // like 'PCI\VEN_8086&DEV_2E12&SUBSYS_024F103C&REV_03'
        public string DeviceKey { get; set; }            // like 'HKEY_LOCAL_MACHINE\SYSTEM\ControlSet001\Control\Class\{4d36e968-e325-11ce-bfc1-08002be10318}\0000'
    }
}
