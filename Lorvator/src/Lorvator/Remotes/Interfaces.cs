using System;

namespace Lorvator.Remotes
{
	/// <summary>COM-visible view of HostManager.</summary>
	public interface IHostManager { }

	/// <summary>COM-visible view of a host that can be switched to its bootloader.</summary>
	public interface IBootloader { }

	/// <summary>COM-visible view of BaseStatus.</summary>
	public interface IBaseStatus { }

	/// <summary>COM-visible view of RemoteAnswer.</summary>
	public interface IRemoteAnswer { }

	/// <summary>COM-visible view of InstructorCommand.</summary>
	public interface IInstructorCommand { }

	/// <summary>Signature of DeviceMonitor.DeviceEvent.</summary>
	public delegate void DeviceEventHandler(object sender, DeviceEventArgs e);

	/// <summary>
	/// Answer state flags sent with a login acceptance (byte 9 of the accept command).
	/// </summary>
	[Flags]
	public enum AnswerStatus : byte
	{
		None = 0x00,
		NotTimed = 0x01,
		NoAudience = 0x02,
		NotAnswered = 0x04
	}

	/// <summary>Reason byte of a login denial.</summary>
	public enum DenyReason : byte
	{
		NotRegistered = 1,
		PresentationNotActive,
		SequenceDone
	}

	/// <summary>RF channel number a host is told to scan to.</summary>
	public enum HostChannel : short { }

	/// <summary>Options bit field of an adaptive session.</summary>
	[Flags]
	public enum AdaptiveSessionOptions : byte { }

	/// <summary>Navigation step of an adaptive session: next, finish, jump, show, hide.</summary>
	public enum AdaptiveSessionNavType : byte { }

	/// <summary>Participant mode of adaptive free-form.</summary>
	public enum AdaptiveSessionMode : byte { }

	/// <summary>Second byte of the bootloader ('z' / 'Z') commands and replies.</summary>
	public enum BootloaderCommand : byte
	{
		StartProgramming = 0x01,
		ProgrammingComplete = 0x03,
		Reset = 0x04,
		Data = 0x05
	}
}
