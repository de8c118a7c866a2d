/*
 * Bundles a test subject's patient record and workstation with the physio data dispatcher and
 * patient-side object factory used while running a test. Both constructors build new Patient and
 * Computer objects from their sources, while the dispatcher and factory are shared by reference
 * with whoever passed them in.
 */
using TorreNia.LanveMex.common.data;
using TorreNia.LanveMex.monitor;
using TorreNia.LanveMex.common.network;


namespace TorreNia.LanveMex.methods.core
{
    namespace test
    {
	    public class PatientWithWorkplace
	    {
		    public Patient                  patient = null;
		    public Computer                 computer = null;
            public IPhysioDataDispatcher    physio_data_dispatcher= null;
            public IPatientSideObjectFactory patient_object_factory = null;

            /// <summary>
            /// The computer may be null and then stays null here, while the patient argument is
            /// always handed to the Patient copy constructor.
            /// </summary>
            public PatientWithWorkplace(Patient patient, Computer computer, IPhysioDataDispatcher data_dispatcher, IPatientSideObjectFactory patient_object_factory)
            {
                this.patient = new Patient(patient);
                if (computer != null)
    				this.computer = new Computer(computer);
                physio_data_dispatcher = data_dispatcher;
                this.patient_object_factory = patient_object_factory;
            }

            /// <summary>
            /// A null src leaves every field null; a null patient or computer inside src also stays
            /// null in the new object.
            /// </summary>
            public PatientWithWorkplace(PatientWithWorkplace src)
            {
                if (src != null)
                {
                    if (src.patient != null)
                        this.patient = new Patient(src.patient);
                    if (src.computer != null)
                        this.computer = new Computer(src.computer);
                    physio_data_dispatcher = src.physio_data_dispatcher;
                    patient_object_factory = src.patient_object_factory;
                }
            }
	    }
    }
}
