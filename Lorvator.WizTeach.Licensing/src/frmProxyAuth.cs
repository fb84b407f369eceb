/*
 * Shows a modal prompt that collects a user name and password for a proxy server and gives them
 * back to the caller. The constructor strips the scheme and every slash from the proxy address it
 * receives, builds the controls, puts the cleaned host in a read-only box and then calls
 * setLanguage. setLanguage asks GetWTLang for a language code read from a per-user Settings.xml
 * and overwrites the caption, prompt and labels with matching text. The public properties read the
 * controls directly, so they return whatever the boxes hold at the moment they are read. The
 * settings file is only read here, although the folders that hold it may be created along the way.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Linq;

namespace Lorvator.WizTeach.Licensing
{
    public class frmProxyAuth: Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox txtUserName;
        /// <summary>
        /// Holds the typed password, which the Password property returns as plain text.
        /// PasswordChar only masks it on screen.
        /// </summary>
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Label lblUserName;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Label lblPlease;
        private System.Windows.Forms.Label lblServer;
        /// <summary>
        /// The constructor fills this box once. No property exposes it, so the cleaned host is
        /// never handed back to the caller.
        /// </summary>
        private System.Windows.Forms.TextBox txtServer;
        private CheckBox chkStoreDetails;

        /// <summary>
        /// components is never assigned in InitializeComponent, so it stays null and only the base
        /// disposal runs.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // disposing is false when this runs from a finalizer, and managed members must not be
            // touched then, so the container is skipped in that case.
            if (disposing && (components != null)) {
                components.Dispose();
            }

            // Base disposal releases the window handle and the children in Controls, which takes
            // in every control created in InitializeComponent.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The label texts set here are English placeholders that setLanguage
        /// replaces. There is no cancel button: OK, and Enter through AcceptButton, close the
        /// dialog with DialogResult.OK, while closing the window returns Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.lblUserName = new System.Windows.Forms.Label();
            this.lblPassword = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.lblPlease = new System.Windows.Forms.Label();
            this.lblServer = new System.Windows.Forms.Label();
            this.txtServer = new System.Windows.Forms.TextBox();
            this.chkStoreDetails = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // txtUserName
            // 
            this.txtUserName.Location = new System.Drawing.Point(107, 71);
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new System.Drawing.Size(183, 20);
            this.txtUserName.TabIndex = 0;
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(107, 97);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(183, 20);
            this.txtPassword.TabIndex = 1;
            // 
            // lblUserName
            // 
            this.lblUserName.AutoSize = true;
            this.lblUserName.Location = new System.Drawing.Point(47, 74);
            this.lblUserName.Name = "lblUserName";
            this.lblUserName.Size = new System.Drawing.Size(57, 13);
            this.lblUserName.TabIndex = 2;
            this.lblUserName.Text = "UserName";
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(47, 100);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(53, 13);
            this.lblPassword.TabIndex = 3;
            this.lblPassword.Text = "Password";
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(249, 130);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // lblPlease
            // 
            this.lblPlease.AutoSize = true;
            this.lblPlease.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPlease.Location = new System.Drawing.Point(28, 21);
            this.lblPlease.Name = "lblPlease";
            this.lblPlease.Size = new System.Drawing.Size(284, 13);
            this.lblPlease.TabIndex = 5;
            this.lblPlease.Text = "Please enter the Network Credentials for the Proxy Server: ";
            this.lblPlease.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblServer
            // 
            this.lblServer.AutoSize = true;
            this.lblServer.Location = new System.Drawing.Point(47, 48);
            this.lblServer.Name = "lblServer";
            this.lblServer.Size = new System.Drawing.Size(38, 13);
            this.lblServer.TabIndex = 7;
            this.lblServer.Text = "Server";
            // 
            // txtServer
            // 
            this.txtServer.Location = new System.Drawing.Point(107, 45);
            this.txtServer.Name = "txtServer";
            this.txtServer.ReadOnly = true;
            this.txtServer.Size = new System.Drawing.Size(183, 20);
            this.txtServer.TabIndex = 6;
            // 
            // chkStoreDetails
            // 
            this.chkStoreDetails.AutoSize = true;
            this.chkStoreDetails.Location = new System.Drawing.Point(31, 130);
            this.chkStoreDetails.Name = "chkStoreDetails";
            this.chkStoreDetails.Size = new System.Drawing.Size(112, 17);
            this.chkStoreDetails.TabIndex = 8;
            this.chkStoreDetails.Text = "Remember Details";
            this.chkStoreDetails.UseVisualStyleBackColor = true;
            this.chkStoreDetails.Visible = false;
            // 
            // frmProxyAuth
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(336, 165);
            this.Controls.Add(this.chkStoreDetails);
            this.Controls.Add(this.lblServer);
            this.Controls.Add(this.txtServer);
            this.Controls.Add(this.lblPlease);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.lblUserName);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.txtUserName);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmProxyAuth";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Proxy Authentication";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public frmProxyAuth(string domain)
        {
            if (domain.Contains("https://"))
            {
                domain = domain.Replace("https://", "");
            }
            if (domain.Contains("http://"))
            {
                domain = domain.Replace("http://", "");
            }
            if (domain.Contains("/"))
            {
                domain = domain.Replace("/", "");
            }

            // This must run before the Server text and setLanguage are set. The controls do not
            // exist until here, and the designer's English texts would otherwise replace the
            // translated ones.
            InitializeComponent();

            // The box is read-only, so the cleaned host is shown for reference and cannot be
            // edited.
            txtServer.Text = domain;

            // The settings file is read here on every construction, so any file or XML exception
            // from GetWTLang comes out of the constructor, and no dialog is returned.
            setLanguage();      
      }

        /// <summary>
        /// Read after ShowDialog returns. UserName and Password give the box contents as typed,
        /// untrimmed and possibly empty.
        /// </summary>
        public string UserName
        {
            // The value is returned even when the window was closed without OK and ShowDialog gave
            // Cancel, so the dialog result decides whether it should be used.
            get { return txtUserName.Text; }
        }

        public string Password
        {
            get { return txtPassword.Text; }
        }

        /// <summary>
        /// The checkbox is hidden and this class never checks it, so the user cannot change this
        /// from false.
        /// </summary>
        public bool StoreDetails
        {
            get { return chkStoreDetails.Checked; }
        }

      /// <summary>
      /// Overwrites the designer's English texts with the language read from Settings.xml. Case
      /// labels must match the stored value exactly, including case and the underscore forms such
      /// as zh_CN and es_MX. A hyphenated zh-CN, a different case or any unlisted code falls
      /// through to the English default.
      /// </summary>
      private void setLanguage()
      {
            // GetWTLang runs once per dialog, and the switch compares strings ordinally. Every
            // branch sets the same five texts: caption, prompt, user name label, password label
            // and server label.
            switch (GetWTLang())
            {
                // en and en-US get the same texts as the default branch.
                case "en":
                case "en-US":
                    // The English prompt has no trailing colon, unlike the designer placeholder
                    // and most of the translations, so this branch and the default change the
                    // punctuation of the prompt as well as its wording.
                    this.Text = "Proxy Authentication";
                    this.lblPlease.Text = "Please enter the Network Credentials for the Proxy Server";
                    this.lblUserName.Text = "Username:";
                    this.lblPassword.Text = "Password:";
                    this.lblServer.Text = "Server:";
                    break;
                case "ar":
                    // RightToLeft is set only for Arabic and Hebrew. Child controls inherit it,
                    // which flips text direction, but RightToLeftLayout is left off, so the
                    // positions set in InitializeComponent are not mirrored.
                    this.RightToLeft = RightToLeft.Yes;
                    this.Text = "مصادقة الوكيل";
                    this.lblPlease.Text = "برجاء إدخال بيانات اعتماد الشبكة للخادم الوكيل:";
                    this.lblUserName.Text = "اسم المستخدم:";
                    this.lblPassword.Text = "كلمة المرور:";
                    this.lblServer.Text = "الخادم:";
                    break;
                // br and pt are separate case labels with different texts. A stored value such as
                // pt_BR matches neither and falls to the English default.
                case "br":
                    this.Text = "Autenticação de proxy";
                    this.lblPlease.Text = "Digite as credenciais de rede para o servidor proxy:";
                    this.lblUserName.Text = "Nome de usuário:";
                    this.lblPassword.Text = "Senha:";
                    this.lblServer.Text = "Servidor:";
                    break;
                case "bg":
                    this.Text = "Удостоверяване на прокси сървър";
                    this.lblPlease.Text = "Моля, въведете мрежовите идентификационни данни за прокси сървъра:";
                    this.lblUserName.Text = "Потребителско име:";
                    this.lblPassword.Text = "Парола:";
                    this.lblServer.Text = "Сървър:";
                    break;
                case "hr":
                    this.Text = "Autentifikacija za proxy";
                    this.lblPlease.Text = "Upišite mrežne akreditive za Proxy poslužitelj:";
                    this.lblUserName.Text = "Ime korisnika:";
                    this.lblPassword.Text = "Lozinka:";
                    this.lblServer.Text = "Poslužitelj:";
                    break;
                case "cs":
                    this.Text = "Ověření serverem proxy";
                    this.lblPlease.Text = "Zadejte síťová pověření pro server proxy:";
                    this.lblUserName.Text = "Uživatelské jméno:";
                    this.lblPassword.Text = "Heslo:";
                    this.lblServer.Text = "Server:";
                    break;
                case "de":
                    this.Text = "Proxy-Authentifikation";
                    this.lblPlease.Text = "Geben Sie die Netzwerkdaten für den Proxy-Server ein:";
                    this.lblUserName.Text = "Benutzername:";
                    this.lblPassword.Text = "Kennwort:";
                    this.lblServer.Text = "Server:";
                    break;
                case "da":
                    this.Text = "Proxygodkendelse";
                    this.lblPlease.Text = "Indtast netværksoplysningerne til proxyserveren:";
                    this.lblUserName.Text = "Brugernavn:";
                    this.lblPassword.Text = "Adgangskode:";
                    this.lblServer.Text = "Server:";
                    break;
                case "es":
                    this.Text = "Autenticación de proxy";
                    this.lblPlease.Text = "Introduzca las credenciales de red para el servidor proxy:";
                    this.lblUserName.Text = "Nombre de usuario:";
                    this.lblPassword.Text = "Contraseña:";
                    this.lblServer.Text = "Servidor:";
                    break;
                case "et":
                    this.Text = "Puhverserveri autentimine";
                    this.lblPlease.Text = "Palun sisestage puhverserverile võrgu tunnused:";
                    this.lblUserName.Text = "Kasutajanimi:";
                    this.lblPassword.Text = "Salasõna:";
                    this.lblServer.Text = "Server:";
                    break;
                case "fr":
                    this.Text = "Authentification proxy";
                    this.lblPlease.Text = "Veuillez saisir les informations de connexion réseau pour le serveur proxy:";
                    this.lblUserName.Text = "Nom d'utilisateur:";
                    this.lblPassword.Text = "Mot de passe:";
                    this.lblServer.Text = "Serveur:";
                    break;
                case "el":
                    this.Text = "Έλεγχος ταυτότητας διακομιστή μεσολάβησης";
                    this.lblPlease.Text = "Πληκτρολογήστε τα Διαπιστευτήρια δικτύου για το διακομιστή μεσολάβησης:";
                    this.lblUserName.Text = "Όνομα χρήστη:";
                    this.lblPassword.Text = "Κωδικός πρόσβασης:";
                    this.lblServer.Text = "Διακομιστής:";
                    break;
                case "he":
                    // Each dialog is a new instance and setLanguage runs only once on it, so the
                    // flag set here never has to be cleared for the other languages.
                    this.RightToLeft = RightToLeft.Yes;
                    this.Text = "אימות שרת proxy";
                    this.lblPlease.Text = "נא הזן את פרטי האימות עבור שרת ה-proxy:";
                    this.lblUserName.Text = "שם משתמש:";
                    this.lblPassword.Text = "סיסמה:";
                    this.lblServer.Text = "שרת:";
                    break;
                case "hu":
                    this.Text = "Proxy hitelesítése";
                    this.lblPlease.Text = "Írja be a proxykiszolgáló hálózati hitelesítő adatait:";
                    this.lblUserName.Text = "Felhasználónév:";
                    this.lblPassword.Text = "Jelszó:";
                    this.lblServer.Text = "Kiszolgáló:";
                    break;
                case "it":
                    this.Text = "Autenticazione proxy";
                    this.lblPlease.Text = "Immettere le credenziali di rete per il proxy server:";
                    this.lblUserName.Text = "Nome utente:";
                    this.lblPassword.Text = "Password:";
                    this.lblServer.Text = "Server:";
                    break;
                case "ja":
                    this.Text = "プロキシ認証";
                    this.lblPlease.Text = "プロキシ・サーバのネットワーク認証を入力してください;";
                    this.lblUserName.Text = "ユーザー名:";
                    this.lblPassword.Text = "パスワード:";
                    this.lblServer.Text = "サーバー:";
                    break;
                case "kk":
                    this.Text = "Прокси-серверінің түпнұсқалығын растау";
                    this.lblPlease.Text = "Прокси-сервер үшін желі тіркелгі деректерін енгізіңіз:";
                    this.lblUserName.Text = "Пайдаланушы аты:";
                    this.lblPassword.Text = "Құпия сөз:";
                    this.lblServer.Text = "Сервер:";
                    break;
                case "ko":
                    this.Text = "프록시 인증";
                    this.lblPlease.Text = "프록시 서버에 네트워크 자격 증명을 입력하십시오:";
                    this.lblUserName.Text = "사용자 이름:";
                    this.lblPassword.Text = "암호:";
                    this.lblServer.Text = "서버:";
                    break;
                case "lv":
                    this.Text = "Starpniekservera autentifikācija";
                    this.lblPlease.Text = "Lūdzu, ievadiet starpniekservera tīkla akreditācijas datus:";
                    this.lblUserName.Text = "Lietotājvārds:";
                    this.lblPassword.Text = "Parole:";
                    this.lblServer.Text = "Serveris:";
                    break;
                // es_MX has its own texts, distinct from es. Only the exact underscore form
                // reaches this branch.
                case "es_MX":
                    this.Text = "Autenticación de proxy";
                    this.lblPlease.Text = "Escriba las credenciales de red del servidor proxy:";
                    this.lblUserName.Text = "Nombre de usuario:";
                    this.lblPassword.Text = "Contraseña:";
                    this.lblServer.Text = "Servidor:";
                    break;
                case "nl":
                    this.Text = "Proxyverificatie";
                    this.lblPlease.Text = "Voer de netwerkreferenties in voor de proxyserver:";
                    this.lblUserName.Text = "Gebruikersnaam:";
                    this.lblPassword.Text = "Wachtwoord:";
                    this.lblServer.Text = "Server:";
                    break;
                case "no":
                    this.Text = "Proxy-godkjenning";
                    this.lblPlease.Text = "Angi nettverkslegitimasjon for proxy-serveren:";
                    this.lblUserName.Text = "Brukernavn:";
                    this.lblPassword.Text = "Passord:";
                    this.lblServer.Text = "Server:";
                    break;
                case "pl":
                    this.Text = "Uwierzytelnianie proxy";
                    this.lblPlease.Text = "Prosimy wprowadzić dane logowania do sieci dla serwera proxy:";
                    this.lblUserName.Text = "Nazwa użytkownika:";
                    this.lblPassword.Text = "Hasło:";
                    this.lblServer.Text = "Serwer:";
                    break;
                case "pt":
                    this.Text = "Autenticação do proxy";
                    this.lblPlease.Text = "Introduza as credenciais de rede do Servidor Proxy:";
                    this.lblUserName.Text = "Nome do utilizador:";
                    this.lblPassword.Text = "Palavras-passe:";
                    this.lblServer.Text = "Servidor:";
                    break;
                case "ro":
                    this.Text = "Autentificare proxy";
                    this.lblPlease.Text = "Vă rugăm, introduceţi acreditarea de reţea pentru serverul proxy :";
                    this.lblUserName.Text = "Nume utilizator:";
                    this.lblPassword.Text = "Parolă:";
                    this.lblServer.Text = "Server:";
                    break;
                case "ru":
                    this.Text = "Авторизация на прокси-сервере";
                    this.lblPlease.Text = "Введите сетевые учетные данные для прокси-сервера:";
                    this.lblUserName.Text = "Имя пользователя:";
                    this.lblPassword.Text = "Пароль:";
                    this.lblServer.Text = "Сервер:";
                    break;
                // zh_CN and zh_TW are separate labels and use full-width colons. A bare zh matches
                // neither and gets English.
                case "zh_CN":
                    this.Text = "代理认证";
                    this.lblPlease.Text = "请输入代理服务器的网络凭据：";
                    this.lblUserName.Text = "用户名：";
                    this.lblPassword.Text = "密码：";
                    this.lblServer.Text = "服务器：";
                    break;
                case "fi":
                    this.Text = "Välityspalvelimen todennus";
                    this.lblPlease.Text = "Anna välityspalvelimen verkon kirjautumistiedot:";
                    this.lblUserName.Text = "Käyttäjänimi:";
                    this.lblPassword.Text = "Salasana:";
                    this.lblServer.Text = "Palvelin:";
                    break;
                case "sl":
                    this.Text = "Preverjanje pristnosti proxy strežnika";
                    this.lblPlease.Text = "Vpišite omrežne poverilnice za strežnik proxy:";
                    this.lblUserName.Text = "Uporabniško ime:";
                    this.lblPassword.Text = "Geslo:";
                    this.lblServer.Text = "Strežnik:";
                    break;
                case "sv":
                    this.Text = "Proxyautentisering";
                    this.lblPlease.Text = "Ange nätverksautentiseringsuppgifterna för proxyservern:";
                    this.lblUserName.Text = "Användarnamn:";
                    this.lblPassword.Text = "Lösenord:";
                    this.lblServer.Text = "Server:";
                    break;
                case "zh_TW":
                    this.Text = "代理身份驗證";
                    this.lblPlease.Text = "請輸入代理伺服器的網路認證：";
                    this.lblUserName.Text = "使用者名稱：";
                    this.lblPassword.Text = "密碼：";
                    this.lblServer.Text = "伺服器：";
                    break;
                case "th":
                    this.Text = "การรับรองความถูกต้องของพร็อกซี";
                    this.lblPlease.Text = "โปรดป้อนข้อมูลประจำตัวเครือข่ายสำหรับพร็อกซีเซิร์ฟเวอร์:";
                    this.lblUserName.Text = "ชื่อผู้ใช้:";
                    this.lblPassword.Text = "รหัสผ่าน:";
                    this.lblServer.Text = "เซิร์ฟเวอร์:";
                    break;
                case "tr":
                    this.Text = "Proxy doğrulama";
                    this.lblPlease.Text = "Lütfen Proxy sunucusu için ağ bilgilerinizi girin:";
                    this.lblUserName.Text = "Kullanıcı adı:";
                    this.lblPassword.Text = "Şifre:";
                    this.lblServer.Text = "Sunucu:";
                    break;
                case "tk":
                    this.Text = "Proksi tassyklamasy";
                    this.lblPlease.Text = "Proksi serwer üçin Set mandatyny giriziň:";
                    this.lblUserName.Text = "Ulanyjy ady:";
                    this.lblPassword.Text = "Parol:";
                    this.lblServer.Text = "Serwer:";
                    break;
                case "vi":
                    this.Text = "Thẩm định Proxy";
                    this.lblPlease.Text = "Xin nhập Ủy nhiệm Mạng cho Máy chủ Proxy:";
                    this.lblUserName.Text = "Tên người dùng:";
                    this.lblPassword.Text = "Mật khẩu:";
                    this.lblServer.Text = "Máy chủ:";
                    break;
                // This branch also catches an empty langRef element, whose InnerText is an empty
                // string, and any value with surrounding whitespace.
                default:
                    this.Text = "Proxy Authentication";
                    this.lblPlease.Text = "Please enter the Network Credentials for the Proxy Server";
                    this.lblUserName.Text = "Username:";
                    this.lblPassword.Text = "Password:";
                    this.lblServer.Text = "Server:";
                    break;
            }
        }

        /// <summary>
        /// Returns the langRef text from the per-user Settings.xml, or "en" when that file does not
        /// exist or lacks an xml element or a langRef inside it. A file that is malformed throws
        /// here and so out of the constructor.
        /// </summary>
        private string GetWTLang()
        {
            // This default is used when no settings file exists, and it matches the first case in
            // setLanguage.
            string result = "en";

            // The folders are created even though this method only reads, so opening the dialog
            // leaves Lorvator\WizTeach under local application data.
            if (!Directory.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Lorvator\")))
            {
                // Path.Combine appends the relative folder name to the local application data
                // folder of the current user, so each Windows account gets its own settings
                // location.
                Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Lorvator\"));
            }

            // CreateDirectory fails with an exception if the folder cannot be created, for example
            // when access is denied. Such a failure comes out of GetWTLang and so out of the
            // constructor.
            if (!Directory.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Lorvator\WizTeach")))
            {
                Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Lorvator\WizTeach"));
            }

            // The file name is fixed, and nothing in this class lets the caller pass a different
            // settings location.
            string configFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Lorvator\WizTeach\Settings.xml");

            // File.Exists is also false when the path cannot be checked, for example because of
            // missing permissions. In that case the language stays "en" and no exception is
            // thrown.
            if (File.Exists(configFilePath))
            {
                XmlDocument settingsDoc = new XmlDocument();
                // Load reads the whole document into memory before any query runs, so the whole
                // file must be well-formed XML even though only one element is used.
                settingsDoc.Load(configFilePath);

                // descendant::xml finds the first element named xml at any depth, and langRef is
                // then the first such element anywhere beneath it.
                XmlNode settingsMainNode = settingsDoc.SelectSingleNode("descendant::xml");
                // The langRef query runs relative to the first xml element, so a langRef that
                // appears only outside that element is ignored and the result stays "en".
                XmlNode langRefNode = settingsMainNode == null ? null : settingsMainNode.SelectSingleNode("descendant::langRef");
                // InnerText is used untrimmed, so whitespace around the value in the file makes it
                // miss every case in setLanguage.
                if (langRefNode != null)
                {
                    // InnerText joins the text of all child nodes. A plain element such as
                    // <langRef>de</langRef> gives "de", which selects the German branch in
                    // setLanguage.
                    result = langRefNode.InnerText;
                }
            }

            // The method never returns null: the value is either the "en" default or an element's
            // InnerText, which is at least an empty string.
            return result;
        }
    }
}
