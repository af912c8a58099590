using System;

namespace FenvoniaCommon
{
    // Bits of TE_CONFIG_DATA_T.renbera_option, as SubSet_Optional reads them.
    [Flags]
    public enum EN_TEST_OPTION_RADIO : byte
    {
        _DRIVER_CHANGE = 0x01,
        _DOOR_TRIGGER = 0x02,
        _MOTOR_CYCLE = 0x04,
        _ALARM_RELAY = 0x10,
        _OVERRIDE = 0x20,
    }
}
