-- The back end's database on PostgreSQL 15: a table per entity and one PL/pgSQL function per stored procedure
-- the code calls (see ../shared/DESIGN.md §3: names lowercased, every parameter DEFAULT NULL, output parameters INOUT).

-- Group C: users, rights, login, company parameters, company, company branch, customer, department, branch,
-- employee and delete history.
-- Edits update the row by its id; a parameter a call site does not send (NULL) keeps the stored value.

DO $$
DECLARE f record;
BEGIN
    FOR f IN SELECT p.oid::regprocedure AS sig FROM pg_proc p JOIN pg_namespace n ON n.oid = p.pronamespace
             WHERE n.nspname = 'public' AND p.proname IN (
                 'getlogin', 'sgetuserrights', 'sdeleteuserrights', 'ssaveuserrights', 'usp_user_save',
                 'usp_usersignature_retrieve', 'buserdet', 'auserpasswordupdate', 'usp_return_parameters',
                 'usp_parameters_save', 'usp_company_save', 'usp_companylogo_retrieve', 'usp_companybranch_save',
                 'usp_customersave', 'usp_salesexecutivelog_save', 'usp_customer_save', 'usp_department_save',
                 'usp_branch_save', 'usp_employee_save', 'msavedelhistory', 'uspsavedeletehistory')
    LOOP
        EXECUTE 'DROP FUNCTION ' || f.sig || ' CASCADE';
    END LOOP;
END $$;

DROP TABLE IF EXISTS tbs_user_mst, tbl_user_rights, tbs_parameters_mst, tbs_company_mst, tbs_companybranch_mst,
    tbl_customer_master, tbl_sales_executive_log, tbs_customer_mst, tbs_department_mst, tbs_branch_mst,
    tbs_employee_mst, tbl_delete_history CASCADE;

------------------------------------------------------------------------------------------------------------------------
-- Users
------------------------------------------------------------------------------------------------------------------------
CREATE TABLE tbs_user_mst (
    user_id           bigserial PRIMARY KEY,
    user_code         text,
    user_name         text,
    password          text,
    department        text,
    designation       text,
    emailid           text,
    user_active       text,
    created_by        bigint,
    created_date      text,
    modify_by         bigint,
    modify_date       text,
    signature         bytea,
    branch_log        text,
    category_log      text,
    "authorization"   text,
    spluser           text,
    webaccess         text,
    salesexecutivelog text,
    complaintsmail    text,
    courierdiscper    numeric,
    cargodiscper      numeric
);

-- MasterService.UserSave (MasterService.aspx.cs), WovenService.UserSave
CREATE FUNCTION usp_user_save(
    user_code text DEFAULT NULL, user_name text DEFAULT NULL, password text DEFAULT NULL,
    department text DEFAULT NULL, designation text DEFAULT NULL, emailid text DEFAULT NULL,
    user_active text DEFAULT NULL, created_by bigint DEFAULT NULL, created_date text DEFAULT NULL,
    modify_by bigint DEFAULT NULL, modify_date text DEFAULT NULL, optype text DEFAULT NULL,
    signature bytea DEFAULT NULL, branch_log text DEFAULT NULL, category_log text DEFAULT NULL,
    "authorization" text DEFAULT NULL, spluser text DEFAULT NULL, webaccess text DEFAULT NULL,
    salesexecutivelog text DEFAULT NULL, complaintsmail text DEFAULT NULL,
    courierdiscper numeric DEFAULT NULL, cargodiscper numeric DEFAULT NULL,
    INOUT user_id bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'New' THEN
        INSERT INTO tbs_user_mst AS t (user_code, user_name, password, department, designation, emailid, user_active,
            created_by, created_date, modify_by, modify_date, signature, branch_log, category_log, "authorization",
            spluser, webaccess, salesexecutivelog, complaintsmail, courierdiscper, cargodiscper)
        VALUES (user_code, user_name, password, department, designation, emailid, user_active,
            created_by, created_date, modify_by, modify_date, signature, branch_log, category_log, "authorization",
            spluser, webaccess, salesexecutivelog, complaintsmail, courierdiscper, cargodiscper)
        RETURNING t.user_id INTO user_id;
    ELSIF optype = 'Delete' THEN
        DELETE FROM tbs_user_mst t WHERE t.user_id = user_id;
    ELSE
        UPDATE tbs_user_mst t SET
            user_code = COALESCE(user_code, t.user_code),
            user_name = COALESCE(user_name, t.user_name),
            password = COALESCE(password, t.password),
            department = COALESCE(department, t.department),
            designation = COALESCE(designation, t.designation),
            emailid = COALESCE(emailid, t.emailid),
            user_active = COALESCE(user_active, t.user_active),
            modify_by = COALESCE(modify_by, t.modify_by),
            modify_date = COALESCE(modify_date, t.modify_date),
            signature = COALESCE(signature, t.signature),
            branch_log = COALESCE(branch_log, t.branch_log),
            category_log = COALESCE(category_log, t.category_log),
            "authorization" = COALESCE("authorization", t."authorization"),
            spluser = COALESCE(spluser, t.spluser),
            webaccess = COALESCE(webaccess, t.webaccess),
            salesexecutivelog = COALESCE(salesexecutivelog, t.salesexecutivelog),
            complaintsmail = COALESCE(complaintsmail, t.complaintsmail),
            courierdiscper = COALESCE(courierdiscper, t.courierdiscper),
            cargodiscper = COALESCE(cargodiscper, t.cargodiscper)
        WHERE t.user_id = user_id;
    END IF;
END $$;

-- MasterService.LoginRet, WovenService.LoginRet: the users that can log in, with their passwords
CREATE FUNCTION getlogin()
RETURNS TABLE ("User_Id" bigint, "User_Code" text, "User_Name" text, "Password" text, "Department" text,
    "Designation" text, "EmailId" text, "User_Active" text, "Branch_Log" text, "Category_Log" text,
    "Authorization" text, "SplUser" text, "WebAccess" text, "salesExecutiveLog" text, "complaintsmail" text,
    "CourierDiscPer" numeric, "CargoDiscPer" numeric)
LANGUAGE sql AS $$
    SELECT user_id, user_code, user_name, password, department, designation, emailid, user_active, branch_log,
           category_log, "authorization", spluser, webaccess, salesexecutivelog, complaintsmail,
           courierdiscper, cargodiscper
    FROM tbs_user_mst ORDER BY user_id;
$$;

-- MasterService.UserRet (MasterService.3.asmx.cs), WovenService.UserRet: one user's details
CREATE FUNCTION buserdet(userid bigint DEFAULT NULL)
RETURNS TABLE ("User_Id" bigint, "User_Code" text, "User_Name" text, "Password" text, "Department" text,
    "Designation" text, "EmailId" text, "User_Active" text, "Created_By" bigint, "Created_Date" text,
    "Modify_By" bigint, "Modify_Date" text, "Branch_Log" text, "Category_Log" text, "Authorization" text,
    "SplUser" text, "WebAccess" text, "salesExecutiveLog" text, "complaintsmail" text,
    "CourierDiscPer" numeric, "CargoDiscPer" numeric)
LANGUAGE sql AS $$
    SELECT user_id, user_code, user_name, password, department, designation, emailid, user_active,
           created_by, created_date, modify_by, modify_date, branch_log, category_log, "authorization",
           spluser, webaccess, salesexecutivelog, complaintsmail, courierdiscper, cargodiscper
    FROM tbs_user_mst WHERE user_id = $1;
$$;

-- MasterService.USP_UserSignature_Retrieve (MasterService.aspx.cs): the signature UserSave stored
CREATE FUNCTION usp_usersignature_retrieve(userid bigint DEFAULT NULL)
RETURNS TABLE ("User_Id" bigint, "Signature" bytea)
LANGUAGE sql AS $$
    SELECT user_id, signature FROM tbs_user_mst WHERE user_id = $1;
$$;

-- MasterService.UserPasswordUpdate (MasterService.3.asmx.cs), WovenService.UserPasswordUpdate
CREATE FUNCTION auserpasswordupdate(userid bigint DEFAULT NULL, upassword text DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $$
    UPDATE tbs_user_mst SET password = $2 WHERE user_id = $1;
$$;

------------------------------------------------------------------------------------------------------------------------
-- User rights: sSaveUserRights web methods call sDeleteUserRights for (user, product), then sSaveUserRights per row
------------------------------------------------------------------------------------------------------------------------
CREATE TABLE tbl_user_rights (
    id          bigserial PRIMARY KEY,
    userid      bigint,
    menuname    text,
    enable      text,
    visible     text,
    new         text,
    edit        text,
    del         text,
    search      text,
    cancel      text,
    slno        text,
    print       text,
    save        text,
    product     text,
    displayname text,
    modifyid    bigint
);

-- MasterService.sGetUserRights (MasterService.aspx.cs), WovenService.sGetUserRights
CREATE FUNCTION sgetuserrights(userid bigint DEFAULT NULL, product text DEFAULT NULL)
RETURNS TABLE ("UserId" bigint, "MenuName" text, "Enable" text, "Visible" text, "New" text, "Edit" text,
    "Del" text, "Search" text, "Cancel" text, "SlNo" text, "Print" text, "Save" text, "Product" text,
    "DisplayName" text, "ModifyId" bigint)
LANGUAGE sql AS $$
    SELECT r.userid, r.menuname, r.enable, r.visible, r.new, r.edit, r.del, r.search, r.cancel, r.slno, r.print,
           r.save, r.product, r.displayname, r.modifyid
    FROM tbl_user_rights r WHERE r.userid = $1 AND r.product = $2 ORDER BY r.id;
$$;

-- MasterService.sSaveUserRights (MasterService.aspx.cs), WovenService.sSaveUserRights: clears a user's rights for a product
CREATE FUNCTION sdeleteuserrights(userid text DEFAULT NULL, product text DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $$
    DELETE FROM tbl_user_rights WHERE userid = NULLIF($1, '')::bigint AND product = $2;
$$;

-- MasterService.sSaveUserRights (MasterService.aspx.cs), WovenService.sSaveUserRights: one right of the user
CREATE FUNCTION ssaveuserrights(
    userid text DEFAULT NULL, menuname text DEFAULT NULL, enable text DEFAULT NULL, visible text DEFAULT NULL,
    new text DEFAULT NULL, edit text DEFAULT NULL, del text DEFAULT NULL, search text DEFAULT NULL,
    cancel text DEFAULT NULL, slno text DEFAULT NULL, print text DEFAULT NULL, save text DEFAULT NULL,
    product text DEFAULT NULL, displayname text DEFAULT NULL, modifyid bigint DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $$
    INSERT INTO tbl_user_rights (userid, menuname, enable, visible, new, edit, del, search, cancel, slno, print,
        save, product, displayname, modifyid)
    VALUES (NULLIF($1, '')::bigint, $2, $3, $4, $5, $6, $7, $8, $9, $10, $11, $12, $13, $14, $15);
$$;

------------------------------------------------------------------------------------------------------------------------
-- Company parameters (one row per company)
------------------------------------------------------------------------------------------------------------------------
CREATE TABLE tbs_parameters_mst (
    company_id                   bigint PRIMARY KEY,
    with_dcrate                  text,
    direct_print                 text,
    with_inventory               text,
    signature_required           text,
    invoice_signature_required   text,
    exceed_days                  text,
    dc_no_of_copies              text,
    invoice_no_of_copies         text,
    other_no_of_copies           text,
    report_left_header           text,
    report_center_header         text,
    report_right_header          text,
    receipt_allowance            text,
    receipt_allowance_percentage text,
    financial_year               text,
    smr                          text,
    restricedmtn                 text,
    powerpwd                     text,
    multishipper                 text,
    pmcourier                    double precision,
    pmcargo                      double precision,
    pcmcourier                   double precision,
    pcmcargo                     double precision,
    mincomm                      double precision,
    printfrmt                    bigint,
    currency                     text,
    countryoforigin_id           bigint,
    isuomhidden_web              text
);

-- MasterService.ParameterSave (MasterService.2.asmx.cs), WovenService.ParameterSave
CREATE FUNCTION usp_parameters_save(
    company_id bigint DEFAULT NULL, with_dcrate text DEFAULT NULL, direct_print text DEFAULT NULL,
    with_inventory text DEFAULT NULL, signature_required text DEFAULT NULL,
    invoice_signature_required text DEFAULT NULL, exceed_days text DEFAULT NULL,
    dc_no_of_copies text DEFAULT NULL, invoice_no_of_copies text DEFAULT NULL,
    other_no_of_copies text DEFAULT NULL, report_left_header text DEFAULT NULL,
    report_center_header text DEFAULT NULL, report_right_header text DEFAULT NULL,
    receipt_allowance text DEFAULT NULL, receipt_allowance_percentage text DEFAULT NULL,
    financial_year text DEFAULT NULL, smr text DEFAULT NULL, restricedmtn text DEFAULT NULL,
    powerpwd text DEFAULT NULL, multishipper text DEFAULT NULL, pmcourier double precision DEFAULT NULL,
    pmcargo double precision DEFAULT NULL, pcmcourier double precision DEFAULT NULL,
    pcmcargo double precision DEFAULT NULL, mincomm double precision DEFAULT NULL, printfrmt bigint DEFAULT NULL,
    currency text DEFAULT NULL, countryoforigin_id bigint DEFAULT NULL, isuomhidden_web text DEFAULT NULL,
    optype text DEFAULT NULL)
RETURNS void
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'New' THEN
        INSERT INTO tbs_parameters_mst (company_id, with_dcrate, direct_print, with_inventory, signature_required,
            invoice_signature_required, exceed_days, dc_no_of_copies, invoice_no_of_copies, other_no_of_copies,
            report_left_header, report_center_header, report_right_header, receipt_allowance,
            receipt_allowance_percentage, financial_year, smr, restricedmtn, powerpwd, multishipper, pmcourier,
            pmcargo, pcmcourier, pcmcargo, mincomm, printfrmt, currency, countryoforigin_id, isuomhidden_web)
        VALUES (company_id, with_dcrate, direct_print, with_inventory, signature_required,
            invoice_signature_required, exceed_days, dc_no_of_copies, invoice_no_of_copies, other_no_of_copies,
            report_left_header, report_center_header, report_right_header, receipt_allowance,
            receipt_allowance_percentage, financial_year, smr, restricedmtn, powerpwd, multishipper, pmcourier,
            pmcargo, pcmcourier, pcmcargo, mincomm, printfrmt, currency, countryoforigin_id, isuomhidden_web);
    ELSIF optype = 'Delete' THEN
        DELETE FROM tbs_parameters_mst t WHERE t.company_id = company_id;
    ELSE
        UPDATE tbs_parameters_mst t SET
            with_dcrate = COALESCE(with_dcrate, t.with_dcrate),
            direct_print = COALESCE(direct_print, t.direct_print),
            with_inventory = COALESCE(with_inventory, t.with_inventory),
            signature_required = COALESCE(signature_required, t.signature_required),
            invoice_signature_required = COALESCE(invoice_signature_required, t.invoice_signature_required),
            exceed_days = COALESCE(exceed_days, t.exceed_days),
            dc_no_of_copies = COALESCE(dc_no_of_copies, t.dc_no_of_copies),
            invoice_no_of_copies = COALESCE(invoice_no_of_copies, t.invoice_no_of_copies),
            other_no_of_copies = COALESCE(other_no_of_copies, t.other_no_of_copies),
            report_left_header = COALESCE(report_left_header, t.report_left_header),
            report_center_header = COALESCE(report_center_header, t.report_center_header),
            report_right_header = COALESCE(report_right_header, t.report_right_header),
            receipt_allowance = COALESCE(receipt_allowance, t.receipt_allowance),
            receipt_allowance_percentage = COALESCE(receipt_allowance_percentage, t.receipt_allowance_percentage),
            financial_year = COALESCE(financial_year, t.financial_year),
            smr = COALESCE(smr, t.smr),
            restricedmtn = COALESCE(restricedmtn, t.restricedmtn),
            powerpwd = COALESCE(powerpwd, t.powerpwd),
            multishipper = COALESCE(multishipper, t.multishipper),
            pmcourier = COALESCE(pmcourier, t.pmcourier),
            pmcargo = COALESCE(pmcargo, t.pmcargo),
            pcmcourier = COALESCE(pcmcourier, t.pcmcourier),
            pcmcargo = COALESCE(pcmcargo, t.pcmcargo),
            mincomm = COALESCE(mincomm, t.mincomm),
            printfrmt = COALESCE(printfrmt, t.printfrmt),
            currency = COALESCE(currency, t.currency),
            countryoforigin_id = COALESCE(countryoforigin_id, t.countryoforigin_id),
            isuomhidden_web = COALESCE(isuomhidden_web, t.isuomhidden_web)
        WHERE t.company_id = company_id;
    END IF;
END $$;

-- MasterService.RetParameters (MasterService.3.asmx.cs), WovenService.RetParameters: the company's parameters
CREATE FUNCTION usp_return_parameters(company_id bigint DEFAULT NULL)
RETURNS TABLE ("Company_Id" bigint, "With_DCRate" text, "Direct_Print" text, "With_Inventory" text,
    "Signature_Required" text, "Invoice_Signature_Required" text, "Exceed_Days" text, "Dc_No_Of_Copies" text,
    "Invoice_No_Of_Copies" text, "Other_No_Of_Copies" text, "Report_Left_Header" text,
    "Report_Center_Header" text, "Report_Right_Header" text, "Receipt_Allowance" text,
    "Receipt_Allowance_Percentage" text, "FINANCIAL_YEAR" text, "SMR" text, "RestricedMTN" text,
    "Powerpwd" text, "MultiShipper" text, "PMCourier" double precision, "PMCargo" double precision,
    "PCMCourier" double precision, "PCMCargo" double precision, "MinComm" double precision, "printFrmt" bigint,
    "Currency" text, "CountryOfOrigin_id" bigint, "IsUOMHidden_Web" text)
LANGUAGE sql AS $$
    SELECT p.company_id, p.with_dcrate, p.direct_print, p.with_inventory, p.signature_required,
           p.invoice_signature_required, p.exceed_days, p.dc_no_of_copies, p.invoice_no_of_copies,
           p.other_no_of_copies, p.report_left_header, p.report_center_header, p.report_right_header,
           p.receipt_allowance, p.receipt_allowance_percentage, p.financial_year, p.smr, p.restricedmtn,
           p.powerpwd, p.multishipper, p.pmcourier, p.pmcargo, p.pcmcourier, p.pcmcargo, p.mincomm, p.printfrmt,
           p.currency, p.countryoforigin_id, p.isuomhidden_web
    FROM tbs_parameters_mst p WHERE p.company_id = $1;
$$;

------------------------------------------------------------------------------------------------------------------------
-- Company
------------------------------------------------------------------------------------------------------------------------
CREATE TABLE tbs_company_mst (
    company_id      bigserial PRIMARY KEY,
    company_name    text,
    company_code    bigint,
    contact_person  text,
    address1        text,
    address2        text,
    area_code       text,
    city            text,
    zip_code        text,
    state           text,
    country         text,
    phone           text,
    fax             text,
    emailid         text,
    tngst           text,
    cst             text,
    tin_no          text,
    websit          text,
    remarks         text,
    active          text,
    company_emailid text,
    mailpassword    text,
    smtpserver      text,
    smtpport        text,
    sslrequired     boolean,
    companylogo     bytea,
    created_by      bigint,
    created_date    text,
    modify_by       bigint,
    modify_date     text,
    portofload      text
);

-- MasterService.CompanySave (MasterService.cs), WovenService.CompanySave
CREATE FUNCTION usp_company_save(
    company_name text DEFAULT NULL, company_code bigint DEFAULT NULL, contact_person text DEFAULT NULL,
    address1 text DEFAULT NULL, address2 text DEFAULT NULL, area_code text DEFAULT NULL, city text DEFAULT NULL,
    zip_code text DEFAULT NULL, state text DEFAULT NULL, country text DEFAULT NULL, phone text DEFAULT NULL,
    fax text DEFAULT NULL, emailid text DEFAULT NULL, tngst text DEFAULT NULL, cst text DEFAULT NULL,
    tin_no text DEFAULT NULL, websit text DEFAULT NULL, remarks text DEFAULT NULL, active text DEFAULT NULL,
    company_emailid text DEFAULT NULL, mailpassword text DEFAULT NULL, smtpserver text DEFAULT NULL,
    smtpport text DEFAULT NULL, sslrequired boolean DEFAULT NULL, companylogo bytea DEFAULT NULL,
    created_by bigint DEFAULT NULL, created_date text DEFAULT NULL, modify_by bigint DEFAULT NULL,
    modify_date text DEFAULT NULL, portofload text DEFAULT NULL, optype text DEFAULT NULL,
    INOUT company_id bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'New' THEN
        INSERT INTO tbs_company_mst AS t (company_name, company_code, contact_person, address1, address2, area_code,
            city, zip_code, state, country, phone, fax, emailid, tngst, cst, tin_no, websit, remarks, active,
            company_emailid, mailpassword, smtpserver, smtpport, sslrequired, companylogo, created_by, created_date,
            modify_by, modify_date, portofload)
        VALUES (company_name, company_code, contact_person, address1, address2, area_code,
            city, zip_code, state, country, phone, fax, emailid, tngst, cst, tin_no, websit, remarks, active,
            company_emailid, mailpassword, smtpserver, smtpport, sslrequired, companylogo, created_by, created_date,
            modify_by, modify_date, portofload)
        RETURNING t.company_id INTO company_id;
    ELSIF optype = 'Delete' THEN
        DELETE FROM tbs_company_mst t WHERE t.company_id = company_id;
    ELSE
        UPDATE tbs_company_mst t SET
            company_name = COALESCE(company_name, t.company_name),
            company_code = COALESCE(company_code, t.company_code),
            contact_person = COALESCE(contact_person, t.contact_person),
            address1 = COALESCE(address1, t.address1),
            address2 = COALESCE(address2, t.address2),
            area_code = COALESCE(area_code, t.area_code),
            city = COALESCE(city, t.city),
            zip_code = COALESCE(zip_code, t.zip_code),
            state = COALESCE(state, t.state),
            country = COALESCE(country, t.country),
            phone = COALESCE(phone, t.phone),
            fax = COALESCE(fax, t.fax),
            emailid = COALESCE(emailid, t.emailid),
            tngst = COALESCE(tngst, t.tngst),
            cst = COALESCE(cst, t.cst),
            tin_no = COALESCE(tin_no, t.tin_no),
            websit = COALESCE(websit, t.websit),
            remarks = COALESCE(remarks, t.remarks),
            active = COALESCE(active, t.active),
            company_emailid = COALESCE(company_emailid, t.company_emailid),
            mailpassword = COALESCE(mailpassword, t.mailpassword),
            smtpserver = COALESCE(smtpserver, t.smtpserver),
            smtpport = COALESCE(smtpport, t.smtpport),
            sslrequired = COALESCE(sslrequired, t.sslrequired),
            companylogo = COALESCE(companylogo, t.companylogo),
            modify_by = COALESCE(modify_by, t.modify_by),
            modify_date = COALESCE(modify_date, t.modify_date),
            portofload = COALESCE(portofload, t.portofload)
        WHERE t.company_id = company_id;
    END IF;
END $$;

-- MasterService.CompanyLogoRetrieve (MasterService.cs), WovenService.CompanyLogoRetrieve: the logo CompanySave stored
CREATE FUNCTION usp_companylogo_retrieve(company_id bigint DEFAULT NULL)
RETURNS TABLE ("Company_Id" bigint, "CompanyLogo" bytea)
LANGUAGE sql AS $$
    SELECT c.company_id, c.companylogo FROM tbs_company_mst c WHERE c.company_id = $1;
$$;

------------------------------------------------------------------------------------------------------------------------
-- Company branch
------------------------------------------------------------------------------------------------------------------------
CREATE TABLE tbs_companybranch_mst (
    branch_id      bigserial PRIMARY KEY,
    branch_name    text,
    prefix         text,
    branch_code    bigint,
    company_id     bigint,
    contact_person text,
    address1       text,
    address2       text,
    area_code      text,
    city           text,
    zip_code       text,
    state          text,
    country        text,
    phone          text,
    fax            text,
    emailid        text,
    tin_no         text,
    isheadoffice   text,
    iscentralstore text,
    active         text,
    created_by     bigint,
    created_date   text,
    modify_by      bigint,
    modify_date    text,
    purchaselimit  numeric,
    cst            text,
    fyear          text,
    stno           text,
    bankid         text,
    webbranch      text
);

-- MasterService.CompanyBranchSave (MasterService.cs), WovenService.CompanyBranchSave
CREATE FUNCTION usp_companybranch_save(
    branch_name text DEFAULT NULL, prefix text DEFAULT NULL, branch_code bigint DEFAULT NULL,
    company_id bigint DEFAULT NULL, contact_person text DEFAULT NULL, address1 text DEFAULT NULL,
    address2 text DEFAULT NULL, area_code text DEFAULT NULL, city text DEFAULT NULL, zip_code text DEFAULT NULL,
    state text DEFAULT NULL, country text DEFAULT NULL, phone text DEFAULT NULL, fax text DEFAULT NULL,
    emailid text DEFAULT NULL, tin_no text DEFAULT NULL, isheadoffice text DEFAULT NULL,
    iscentralstore text DEFAULT NULL, active text DEFAULT NULL, created_by bigint DEFAULT NULL,
    created_date text DEFAULT NULL, modify_by bigint DEFAULT NULL, modify_date text DEFAULT NULL,
    purchaselimit numeric DEFAULT NULL, cst text DEFAULT NULL, fyear text DEFAULT NULL, optype text DEFAULT NULL,
    stno text DEFAULT NULL, bankid text DEFAULT NULL, webbranch text DEFAULT NULL,
    INOUT branch_id bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'New' THEN
        INSERT INTO tbs_companybranch_mst AS t (branch_name, prefix, branch_code, company_id, contact_person,
            address1, address2, area_code, city, zip_code, state, country, phone, fax, emailid, tin_no,
            isheadoffice, iscentralstore, active, created_by, created_date, modify_by, modify_date, purchaselimit,
            cst, fyear, stno, bankid, webbranch)
        VALUES (branch_name, prefix, branch_code, company_id, contact_person,
            address1, address2, area_code, city, zip_code, state, country, phone, fax, emailid, tin_no,
            isheadoffice, iscentralstore, active, created_by, created_date, modify_by, modify_date, purchaselimit,
            cst, fyear, stno, bankid, webbranch)
        RETURNING t.branch_id INTO branch_id;
    ELSIF optype = 'Delete' THEN
        DELETE FROM tbs_companybranch_mst t WHERE t.branch_id = branch_id;
    ELSE
        UPDATE tbs_companybranch_mst t SET
            branch_name = COALESCE(branch_name, t.branch_name),
            prefix = COALESCE(prefix, t.prefix),
            branch_code = COALESCE(branch_code, t.branch_code),
            company_id = COALESCE(company_id, t.company_id),
            contact_person = COALESCE(contact_person, t.contact_person),
            address1 = COALESCE(address1, t.address1),
            address2 = COALESCE(address2, t.address2),
            area_code = COALESCE(area_code, t.area_code),
            city = COALESCE(city, t.city),
            zip_code = COALESCE(zip_code, t.zip_code),
            state = COALESCE(state, t.state),
            country = COALESCE(country, t.country),
            phone = COALESCE(phone, t.phone),
            fax = COALESCE(fax, t.fax),
            emailid = COALESCE(emailid, t.emailid),
            tin_no = COALESCE(tin_no, t.tin_no),
            isheadoffice = COALESCE(isheadoffice, t.isheadoffice),
            iscentralstore = COALESCE(iscentralstore, t.iscentralstore),
            active = COALESCE(active, t.active),
            modify_by = COALESCE(modify_by, t.modify_by),
            modify_date = COALESCE(modify_date, t.modify_date),
            purchaselimit = COALESCE(purchaselimit, t.purchaselimit),
            cst = COALESCE(cst, t.cst),
            fyear = COALESCE(fyear, t.fyear),
            stno = COALESCE(stno, t.stno),
            bankid = COALESCE(bankid, t.bankid),
            webbranch = COALESCE(webbranch, t.webbranch)
        WHERE t.branch_id = branch_id;
    END IF;
END $$;

------------------------------------------------------------------------------------------------------------------------
-- Customer master of MasterService (USP_CUSTOMERSAVE) and its sales-executive log
------------------------------------------------------------------------------------------------------------------------
CREATE TABLE tbl_customer_master (
    customerid      bigserial PRIMARY KEY,
    customername    text,
    customercode    text,
    contactperson   text,
    companyid       bigint,
    brnachid        bigint,
    address1        text,
    address2        text,
    address3        text,
    areacode        text,
    city            text,
    zipcode         text,
    state           text,
    cusstateid      bigint,
    country         text,
    cuscountryid    bigint,
    phone           text,
    fax             text,
    emailid         text,
    tinno           text,
    cst             text,
    website         text,
    active          text,
    fyear           text,
    creditdays      text,
    walkin          text,
    salesexcutiveid bigint,
    createdby       bigint,
    createddate     text,
    modifyby        bigint,
    modifydate      text,
    paymode         text,
    inv_value       text,
    stno            text,
    gstno           text,
    panno           text,
    group_id        bigint,
    openingbal      double precision,
    openingdate     text,
    accbranch       text,
    accno           text,
    ifsccode        text,
    swiftcode       text,
    micrcode        text,
    partytype       text,
    idcardtype      bigint,
    idcardno        text,
    valid           text,
    issuedate       text,
    expirydate      text,
    openbaltype     text
);

-- MasterService.CustomerSave (MasterService.cs)
CREATE FUNCTION usp_customersave(
    customername text DEFAULT NULL, customercode text DEFAULT NULL, contactperson text DEFAULT NULL,
    companyid bigint DEFAULT NULL, brnachid bigint DEFAULT NULL, address1 text DEFAULT NULL,
    address2 text DEFAULT NULL, address3 text DEFAULT NULL, areacode text DEFAULT NULL, city text DEFAULT NULL,
    zipcode text DEFAULT NULL, state text DEFAULT NULL, cusstateid bigint DEFAULT NULL, country text DEFAULT NULL,
    cuscountryid bigint DEFAULT NULL, phone text DEFAULT NULL, fax text DEFAULT NULL, emailid text DEFAULT NULL,
    tinno text DEFAULT NULL, cst text DEFAULT NULL, website text DEFAULT NULL, active text DEFAULT NULL,
    fyear text DEFAULT NULL, creditdays text DEFAULT NULL, walkin text DEFAULT NULL,
    salesexcutiveid bigint DEFAULT NULL, createdby bigint DEFAULT NULL, createddate text DEFAULT NULL,
    modifyby bigint DEFAULT NULL, modifydate text DEFAULT NULL, optype text DEFAULT NULL,
    paymode text DEFAULT NULL, inv_value text DEFAULT NULL, stno text DEFAULT NULL, gstno text DEFAULT NULL,
    panno text DEFAULT NULL, group_id bigint DEFAULT NULL, openingbal double precision DEFAULT NULL,
    openingdate text DEFAULT NULL, accbranch text DEFAULT NULL, accno text DEFAULT NULL,
    ifsccode text DEFAULT NULL, swiftcode text DEFAULT NULL, micrcode text DEFAULT NULL,
    partytype text DEFAULT NULL, idcardtype bigint DEFAULT NULL, idcardno text DEFAULT NULL,
    valid text DEFAULT NULL, issuedate text DEFAULT NULL, expirydate text DEFAULT NULL,
    openbaltype text DEFAULT NULL, INOUT customerid bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'New' THEN
        INSERT INTO tbl_customer_master AS t (customername, customercode, contactperson, companyid, brnachid,
            address1, address2, address3, areacode, city, zipcode, state, cusstateid, country, cuscountryid, phone,
            fax, emailid, tinno, cst, website, active, fyear, creditdays, walkin, salesexcutiveid, createdby,
            createddate, modifyby, modifydate, paymode, inv_value, stno, gstno, panno, group_id, openingbal,
            openingdate, accbranch, accno, ifsccode, swiftcode, micrcode, partytype, idcardtype, idcardno, valid,
            issuedate, expirydate, openbaltype)
        VALUES (customername, customercode, contactperson, companyid, brnachid,
            address1, address2, address3, areacode, city, zipcode, state, cusstateid, country, cuscountryid, phone,
            fax, emailid, tinno, cst, website, active, fyear, creditdays, walkin, salesexcutiveid, createdby,
            createddate, modifyby, modifydate, paymode, inv_value, stno, gstno, panno, group_id, openingbal,
            openingdate, accbranch, accno, ifsccode, swiftcode, micrcode, partytype, idcardtype, idcardno, valid,
            issuedate, expirydate, openbaltype)
        RETURNING t.customerid INTO customerid;
    ELSIF optype = 'Delete' THEN
        DELETE FROM tbl_customer_master t WHERE t.customerid = customerid;
    ELSE
        UPDATE tbl_customer_master t SET
            customername = COALESCE(customername, t.customername),
            customercode = COALESCE(customercode, t.customercode),
            contactperson = COALESCE(contactperson, t.contactperson),
            companyid = COALESCE(companyid, t.companyid),
            brnachid = COALESCE(brnachid, t.brnachid),
            address1 = COALESCE(address1, t.address1),
            address2 = COALESCE(address2, t.address2),
            address3 = COALESCE(address3, t.address3),
            areacode = COALESCE(areacode, t.areacode),
            city = COALESCE(city, t.city),
            zipcode = COALESCE(zipcode, t.zipcode),
            state = COALESCE(state, t.state),
            cusstateid = COALESCE(cusstateid, t.cusstateid),
            country = COALESCE(country, t.country),
            cuscountryid = COALESCE(cuscountryid, t.cuscountryid),
            phone = COALESCE(phone, t.phone),
            fax = COALESCE(fax, t.fax),
            emailid = COALESCE(emailid, t.emailid),
            tinno = COALESCE(tinno, t.tinno),
            cst = COALESCE(cst, t.cst),
            website = COALESCE(website, t.website),
            active = COALESCE(active, t.active),
            fyear = COALESCE(fyear, t.fyear),
            creditdays = COALESCE(creditdays, t.creditdays),
            walkin = COALESCE(walkin, t.walkin),
            salesexcutiveid = COALESCE(salesexcutiveid, t.salesexcutiveid),
            modifyby = COALESCE(modifyby, t.modifyby),
            modifydate = COALESCE(modifydate, t.modifydate),
            paymode = COALESCE(paymode, t.paymode),
            inv_value = COALESCE(inv_value, t.inv_value),
            stno = COALESCE(stno, t.stno),
            gstno = COALESCE(gstno, t.gstno),
            panno = COALESCE(panno, t.panno),
            group_id = COALESCE(group_id, t.group_id),
            openingbal = COALESCE(openingbal, t.openingbal),
            openingdate = COALESCE(openingdate, t.openingdate),
            accbranch = COALESCE(accbranch, t.accbranch),
            accno = COALESCE(accno, t.accno),
            ifsccode = COALESCE(ifsccode, t.ifsccode),
            swiftcode = COALESCE(swiftcode, t.swiftcode),
            micrcode = COALESCE(micrcode, t.micrcode),
            partytype = COALESCE(partytype, t.partytype),
            idcardtype = COALESCE(idcardtype, t.idcardtype),
            idcardno = COALESCE(idcardno, t.idcardno),
            valid = COALESCE(valid, t.valid),
            issuedate = COALESCE(issuedate, t.issuedate),
            expirydate = COALESCE(expirydate, t.expirydate),
            openbaltype = COALESCE(openbaltype, t.openbaltype)
        WHERE t.customerid = customerid;
    END IF;
END $$;

CREATE TABLE tbl_sales_executive_log (
    id            bigserial PRIMARY KEY,
    customerid    bigint,
    salespersonid bigint,
    optype        text,
    log_date      timestamp DEFAULT now()
);

-- MasterService.CustomerSave (MasterService.cs), when the sales-executive table is sent: logs the customer's
-- sales person; a Delete removes the customer's log
CREATE FUNCTION usp_salesexecutivelog_save(customerid bigint DEFAULT NULL, salespersonid bigint DEFAULT NULL,
    optype text DEFAULT NULL)
RETURNS void
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'Delete' THEN
        DELETE FROM tbl_sales_executive_log t WHERE t.customerid = customerid;
    ELSE
        INSERT INTO tbl_sales_executive_log (customerid, salespersonid, optype)
        VALUES (customerid, salespersonid, optype);
    END IF;
END $$;

------------------------------------------------------------------------------------------------------------------------
-- Customer master of WovenService (USP_CUSTOMER_SAVE)
------------------------------------------------------------------------------------------------------------------------
CREATE TABLE tbs_customer_mst (
    customer_id    bigserial PRIMARY KEY,
    customer_name  text,
    customer_code  bigint,
    contact_person text,
    type           text,
    address1       text,
    address2       text,
    area_code      text,
    city           text,
    zip_code       text,
    state          text,
    country        text,
    phone          text,
    fax            text,
    emailid        text,
    tin_no         text,
    active         text,
    fyear          text,
    created_by     bigint,
    created_date   text,
    modify_by      bigint,
    modify_date    text
);

-- WovenService.CustomerSave
CREATE FUNCTION usp_customer_save(
    customer_name text DEFAULT NULL, customer_code bigint DEFAULT NULL, contact_person text DEFAULT NULL,
    type text DEFAULT NULL, address1 text DEFAULT NULL, address2 text DEFAULT NULL, area_code text DEFAULT NULL,
    city text DEFAULT NULL, zip_code text DEFAULT NULL, state text DEFAULT NULL, country text DEFAULT NULL,
    phone text DEFAULT NULL, fax text DEFAULT NULL, emailid text DEFAULT NULL, tin_no text DEFAULT NULL,
    active text DEFAULT NULL, fyear text DEFAULT NULL, created_by bigint DEFAULT NULL,
    created_date text DEFAULT NULL, modify_by bigint DEFAULT NULL, modify_date text DEFAULT NULL,
    optype text DEFAULT NULL, INOUT customer_id bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'New' THEN
        INSERT INTO tbs_customer_mst AS t (customer_name, customer_code, contact_person, type, address1, address2,
            area_code, city, zip_code, state, country, phone, fax, emailid, tin_no, active, fyear, created_by,
            created_date, modify_by, modify_date)
        VALUES (customer_name, customer_code, contact_person, type, address1, address2,
            area_code, city, zip_code, state, country, phone, fax, emailid, tin_no, active, fyear, created_by,
            created_date, modify_by, modify_date)
        RETURNING t.customer_id INTO customer_id;
    ELSIF optype = 'Delete' THEN
        DELETE FROM tbs_customer_mst t WHERE t.customer_id = customer_id;
    ELSE
        UPDATE tbs_customer_mst t SET
            customer_name = COALESCE(customer_name, t.customer_name),
            customer_code = COALESCE(customer_code, t.customer_code),
            contact_person = COALESCE(contact_person, t.contact_person),
            type = COALESCE(type, t.type),
            address1 = COALESCE(address1, t.address1),
            address2 = COALESCE(address2, t.address2),
            area_code = COALESCE(area_code, t.area_code),
            city = COALESCE(city, t.city),
            zip_code = COALESCE(zip_code, t.zip_code),
            state = COALESCE(state, t.state),
            country = COALESCE(country, t.country),
            phone = COALESCE(phone, t.phone),
            fax = COALESCE(fax, t.fax),
            emailid = COALESCE(emailid, t.emailid),
            tin_no = COALESCE(tin_no, t.tin_no),
            active = COALESCE(active, t.active),
            fyear = COALESCE(fyear, t.fyear),
            modify_by = COALESCE(modify_by, t.modify_by),
            modify_date = COALESCE(modify_date, t.modify_date)
        WHERE t.customer_id = customer_id;
    END IF;
END $$;

------------------------------------------------------------------------------------------------------------------------
-- Department, branch (of a customer), employee (WovenService)
------------------------------------------------------------------------------------------------------------------------
CREATE TABLE tbs_department_mst (
    dep_id       bigserial PRIMARY KEY,
    dep_name     text,
    dep_code     text,
    active       text,
    created_by   bigint,
    created_date text,
    modify_by    bigint,
    modify_date  text,
    fiscal_year  text
);

-- WovenService.DepartmentSave
CREATE FUNCTION usp_department_save(
    dep_name text DEFAULT NULL, dep_code text DEFAULT NULL, active text DEFAULT NULL,
    created_by bigint DEFAULT NULL, created_date text DEFAULT NULL, modify_by bigint DEFAULT NULL,
    modify_date text DEFAULT NULL, fiscal_year text DEFAULT NULL, optype text DEFAULT NULL,
    INOUT dep_id bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'New' THEN
        INSERT INTO tbs_department_mst AS t (dep_name, dep_code, active, created_by, created_date, modify_by,
            modify_date, fiscal_year)
        VALUES (dep_name, dep_code, active, created_by, created_date, modify_by, modify_date, fiscal_year)
        RETURNING t.dep_id INTO dep_id;
    ELSIF optype = 'Delete' THEN
        DELETE FROM tbs_department_mst t WHERE t.dep_id = dep_id;
    ELSE
        UPDATE tbs_department_mst t SET
            dep_name = COALESCE(dep_name, t.dep_name),
            dep_code = COALESCE(dep_code, t.dep_code),
            active = COALESCE(active, t.active),
            modify_by = COALESCE(modify_by, t.modify_by),
            modify_date = COALESCE(modify_date, t.modify_date),
            fiscal_year = COALESCE(fiscal_year, t.fiscal_year)
        WHERE t.dep_id = dep_id;
    END IF;
END $$;

CREATE TABLE tbs_branch_mst (
    branch_id      bigserial PRIMARY KEY,
    branch_name    text,
    branch_code    bigint,
    customer_id    bigint,
    contact_person text,
    address1       text,
    address2       text,
    area_code      text,
    city           text,
    zip_code       text,
    state          text,
    country        text,
    phone          text,
    fax            text,
    emailid        text,
    tin_no         text,
    active         text,
    created_by     bigint,
    created_date   text,
    modify_by      bigint,
    modify_date    text
);

-- WovenService.BranchSave
CREATE FUNCTION usp_branch_save(
    branch_name text DEFAULT NULL, branch_code bigint DEFAULT NULL, customer_id bigint DEFAULT NULL,
    contact_person text DEFAULT NULL, address1 text DEFAULT NULL, address2 text DEFAULT NULL,
    area_code text DEFAULT NULL, city text DEFAULT NULL, zip_code text DEFAULT NULL, state text DEFAULT NULL,
    country text DEFAULT NULL, phone text DEFAULT NULL, fax text DEFAULT NULL, emailid text DEFAULT NULL,
    tin_no text DEFAULT NULL, active text DEFAULT NULL, created_by bigint DEFAULT NULL,
    created_date text DEFAULT NULL, modify_by bigint DEFAULT NULL, modify_date text DEFAULT NULL,
    optype text DEFAULT NULL, INOUT branch_id bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'New' THEN
        INSERT INTO tbs_branch_mst AS t (branch_name, branch_code, customer_id, contact_person, address1, address2,
            area_code, city, zip_code, state, country, phone, fax, emailid, tin_no, active, created_by,
            created_date, modify_by, modify_date)
        VALUES (branch_name, branch_code, customer_id, contact_person, address1, address2,
            area_code, city, zip_code, state, country, phone, fax, emailid, tin_no, active, created_by,
            created_date, modify_by, modify_date)
        RETURNING t.branch_id INTO branch_id;
    ELSIF optype = 'Delete' THEN
        DELETE FROM tbs_branch_mst t WHERE t.branch_id = branch_id;
    ELSE
        UPDATE tbs_branch_mst t SET
            branch_name = COALESCE(branch_name, t.branch_name),
            branch_code = COALESCE(branch_code, t.branch_code),
            customer_id = COALESCE(customer_id, t.customer_id),
            contact_person = COALESCE(contact_person, t.contact_person),
            address1 = COALESCE(address1, t.address1),
            address2 = COALESCE(address2, t.address2),
            area_code = COALESCE(area_code, t.area_code),
            city = COALESCE(city, t.city),
            zip_code = COALESCE(zip_code, t.zip_code),
            state = COALESCE(state, t.state),
            country = COALESCE(country, t.country),
            phone = COALESCE(phone, t.phone),
            fax = COALESCE(fax, t.fax),
            emailid = COALESCE(emailid, t.emailid),
            tin_no = COALESCE(tin_no, t.tin_no),
            active = COALESCE(active, t.active),
            modify_by = COALESCE(modify_by, t.modify_by),
            modify_date = COALESCE(modify_date, t.modify_date)
        WHERE t.branch_id = branch_id;
    END IF;
END $$;

CREATE TABLE tbs_employee_mst (
    emp_id       bigserial PRIMARY KEY,
    emp_name     text,
    emp_code     bigint,
    dep_id       bigint,
    active       text,
    branch_id    bigint,
    created_by   bigint,
    created_date text,
    modify_by    bigint,
    modify_date  text,
    fyear        text
);

-- WovenService.EmployeeSave
CREATE FUNCTION usp_employee_save(
    emp_name text DEFAULT NULL, dep_id bigint DEFAULT NULL, active text DEFAULT NULL,
    branch_id bigint DEFAULT NULL, created_by bigint DEFAULT NULL, created_date text DEFAULT NULL,
    modify_by bigint DEFAULT NULL, modify_date text DEFAULT NULL, fyear text DEFAULT NULL,
    optype text DEFAULT NULL, emp_code bigint DEFAULT NULL, INOUT emp_id bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'New' THEN
        INSERT INTO tbs_employee_mst AS t (emp_name, emp_code, dep_id, active, branch_id, created_by, created_date,
            modify_by, modify_date, fyear)
        VALUES (emp_name, emp_code, dep_id, active, branch_id, created_by, created_date, modify_by, modify_date,
            fyear)
        RETURNING t.emp_id INTO emp_id;
    ELSIF optype = 'Delete' THEN
        DELETE FROM tbs_employee_mst t WHERE t.emp_id = emp_id;
    ELSE
        UPDATE tbs_employee_mst t SET
            emp_name = COALESCE(emp_name, t.emp_name),
            emp_code = COALESCE(emp_code, t.emp_code),
            dep_id = COALESCE(dep_id, t.dep_id),
            active = COALESCE(active, t.active),
            branch_id = COALESCE(branch_id, t.branch_id),
            modify_by = COALESCE(modify_by, t.modify_by),
            modify_date = COALESCE(modify_date, t.modify_date),
            fyear = COALESCE(fyear, t.fyear)
        WHERE t.emp_id = emp_id;
    END IF;
END $$;

------------------------------------------------------------------------------------------------------------------------
-- Delete history (shared name: other groups' Delete branches call uspsavedeletehistory)
------------------------------------------------------------------------------------------------------------------------
CREATE TABLE tbl_delete_history (
    id            bigserial PRIMARY KEY,
    transactionid bigint,
    typeid        bigint,
    deletedby     bigint,
    headerdoc     text,
    deleted_date  timestamp DEFAULT now()
);

-- DeleteHistorySave of MasterService (MasterService.3.asmx.cs), TransactionService (TransactionService.asmx.cs)
-- and MoneyTransfer (MoneyTransfer.asmx.cs)
CREATE FUNCTION uspsavedeletehistory(transactionid bigint DEFAULT NULL, typeid bigint DEFAULT NULL,
    deletedby bigint DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $$
    INSERT INTO tbl_delete_history (transactionid, typeid, deletedby) VALUES ($1, $2, $3);
$$;

-- WovenService.SaveDeleteHistory: records the document and its number, and answers the number
CREATE FUNCTION msavedelhistory(headerdoc text DEFAULT NULL, INOUT tranno bigint DEFAULT NULL)
LANGUAGE sql AS $$
    INSERT INTO tbl_delete_history (headerdoc, transactionid) VALUES ($1, $2) RETURNING transactionid;
$$;

-- Group D: masters, part 1 (Master.asmx.cs, MasterService.asmx.cs, MasterService.3.cs, TrnsMasterWB.asmx.cs)

DROP FUNCTION IF EXISTS usp_shipperlinersave;
DROP FUNCTION IF EXISTS uspshipperlinerdetailsave;
DROP FUNCTION IF EXISTS uspshipperlinersourcesave;
DROP FUNCTION IF EXISTS usp_zoneheadersave;
DROP FUNCTION IF EXISTS usp_zonedetailsave;
DROP FUNCTION IF EXISTS usp_branchloghdrsave;
DROP FUNCTION IF EXISTS usp_branchlogdtlsave;
DROP FUNCTION IF EXISTS uspshipperpriceheadersave;
DROP FUNCTION IF EXISTS uspshipperpricedetailsave;
DROP FUNCTION IF EXISTS usp_country_save;
DROP FUNCTION IF EXISTS usp_state_save;
DROP FUNCTION IF EXISTS usp_uom_save_new;
DROP FUNCTION IF EXISTS uspsourcesave;
DROP FUNCTION IF EXISTS usp_complaintregistermaillog_save;
DROP FUNCTION IF EXISTS usptracksave;
DROP FUNCTION IF EXISTS usp_salesexecutivesave;
DROP FUNCTION IF EXISTS usp_termsandconditionheadersave;
DROP FUNCTION IF EXISTS usp_termsandconditiondetailsave;
DROP FUNCTION IF EXISTS usp_taxsave;
DROP FUNCTION IF EXISTS usp_followupsave;
DROP FUNCTION IF EXISTS usp_referralsourcesave;
DROP FUNCTION IF EXISTS usp_container_save;
DROP FUNCTION IF EXISTS usp_fuelchargeheadersave;
DROP FUNCTION IF EXISTS usp_fuelchargedetailsave;
DROP FUNCTION IF EXISTS usp_cargostdprincelist_hdr_save;
DROP FUNCTION IF EXISTS usp_cargostdprincelist_dtl_save;
DROP FUNCTION IF EXISTS usp_boxtype_save;
DROP FUNCTION IF EXISTS usp_driver_save;

DROP TABLE IF EXISTS tbl_shipperliner_mst, tbl_shipperliner_dtl, tbl_shipperliner_source,
    tbl_zone_hdr, tbl_zone_dtl, tbl_branchlog_hdr, tbl_branchlog_dtl,
    tbl_shipperprice_hdr, tbl_shipperprice_dtl, tbl_country_mst, tbl_state_mst, tbl_uom_mst,
    tbl_source_mst, tbl_complaint_maillog, tbl_track_mst, tbl_salesexecutive_mst,
    tbl_termsandcondition_hdr, tbl_termsandcondition_dtl, tbl_tax_mst, tbl_followup_mst,
    tbl_referralsource_mst, tbl_container, tbl_fuelcharge_hdr, tbl_fuelcharge_dtl,
    tbl_cargostdprice_hdr, tbl_cargostdprice_dtl, tbl_boxtype_mst, tbl_driver_mst CASCADE;

-- ===================== Shipper liner =====================
CREATE TABLE tbl_shipperliner_mst (
    shipperlinerid bigserial PRIMARY KEY,
    shipperlinername text, shipperlinercode text, contactperson text, address1 text, address2 text,
    areacode text, city text, zipcode text, state text, country text, phone text, fax text, emailid text,
    accountno text, cst text, tinno text, website text,
    firstkgs numeric, uptokgs numeric, apxamt numeric, speciallprice text, shippertype text, dividedby numeric,
    active text, createdby bigint, createddate text, modifyby bigint, modifydate text,
    bulkupload text, australiabom text, upsupload text, shippercountryid bigint, shipstateid bigint,
    shipaddress3 text, webshippername text, webrate text, first_rank text,
    bnumberuptocourier text, bnumberuptocargo text, termsandcondition text
);
CREATE TABLE tbl_shipperliner_dtl (
    shipperlinerdtlid bigserial PRIMARY KEY,
    shipperlinerid bigint, minweight numeric, maxweight numeric, price numeric, isnetrate text
);
CREATE TABLE tbl_shipperliner_source (
    shipperlinersourceid bigserial PRIMARY KEY,
    shipperlinerid bigint, sourceid bigint
);

-- MasterService.ShipperLinerSave (Master.asmx.cs)
CREATE OR REPLACE FUNCTION usp_shipperlinersave(
    shipperlinername text DEFAULT NULL, shipperlinercode text DEFAULT NULL, contactperson text DEFAULT NULL,
    address1 text DEFAULT NULL, address2 text DEFAULT NULL, areacode text DEFAULT NULL, city text DEFAULT NULL,
    zipcode text DEFAULT NULL, state text DEFAULT NULL, country text DEFAULT NULL, phone text DEFAULT NULL,
    fax text DEFAULT NULL, emailid text DEFAULT NULL, accountno text DEFAULT NULL, cst text DEFAULT NULL,
    tinno text DEFAULT NULL, website text DEFAULT NULL, firstkgs numeric DEFAULT NULL, uptokgs numeric DEFAULT NULL,
    apxamt numeric DEFAULT NULL, speciallprice text DEFAULT NULL, shippertype text DEFAULT NULL,
    dividedby numeric DEFAULT NULL, active text DEFAULT NULL, createdby bigint DEFAULT NULL,
    createddate text DEFAULT NULL, modifyby bigint DEFAULT NULL, modifydate text DEFAULT NULL,
    bulkupload text DEFAULT NULL, australiabom text DEFAULT NULL, upsupload text DEFAULT NULL,
    shippercountryid bigint DEFAULT NULL, shipstateid bigint DEFAULT NULL, shipaddress3 text DEFAULT NULL,
    optype text DEFAULT NULL, webshippername text DEFAULT NULL, webrate text DEFAULT NULL,
    first_rank text DEFAULT NULL, bnumberuptocourier text DEFAULT NULL, bnumberuptocargo text DEFAULT NULL,
    termsandcondition text DEFAULT NULL, INOUT shipperlinerid bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    IF lower(optype) = 'new' THEN
        INSERT INTO tbl_shipperliner_mst (shipperlinername, shipperlinercode, contactperson, address1, address2,
            areacode, city, zipcode, state, country, phone, fax, emailid, accountno, cst, tinno, website,
            firstkgs, uptokgs, apxamt, speciallprice, shippertype, dividedby, active, createdby, createddate,
            bulkupload, australiabom, upsupload, shippercountryid, shipstateid, shipaddress3, webshippername,
            webrate, first_rank, bnumberuptocourier, bnumberuptocargo, termsandcondition)
        VALUES (usp_shipperlinersave.shipperlinername, usp_shipperlinersave.shipperlinercode,
            usp_shipperlinersave.contactperson, usp_shipperlinersave.address1, usp_shipperlinersave.address2,
            usp_shipperlinersave.areacode, usp_shipperlinersave.city, usp_shipperlinersave.zipcode,
            usp_shipperlinersave.state, usp_shipperlinersave.country, usp_shipperlinersave.phone,
            usp_shipperlinersave.fax, usp_shipperlinersave.emailid, usp_shipperlinersave.accountno,
            usp_shipperlinersave.cst, usp_shipperlinersave.tinno, usp_shipperlinersave.website,
            usp_shipperlinersave.firstkgs, usp_shipperlinersave.uptokgs, usp_shipperlinersave.apxamt,
            usp_shipperlinersave.speciallprice, usp_shipperlinersave.shippertype, usp_shipperlinersave.dividedby,
            usp_shipperlinersave.active, usp_shipperlinersave.createdby, usp_shipperlinersave.createddate,
            usp_shipperlinersave.bulkupload, usp_shipperlinersave.australiabom, usp_shipperlinersave.upsupload,
            usp_shipperlinersave.shippercountryid, usp_shipperlinersave.shipstateid,
            usp_shipperlinersave.shipaddress3, usp_shipperlinersave.webshippername, usp_shipperlinersave.webrate,
            usp_shipperlinersave.first_rank, usp_shipperlinersave.bnumberuptocourier,
            usp_shipperlinersave.bnumberuptocargo, usp_shipperlinersave.termsandcondition)
        RETURNING tbl_shipperliner_mst.shipperlinerid INTO shipperlinerid;
    ELSIF lower(optype) = 'delete' THEN
        DELETE FROM tbl_shipperliner_dtl d WHERE d.shipperlinerid = usp_shipperlinersave.shipperlinerid;
        DELETE FROM tbl_shipperliner_source s WHERE s.shipperlinerid = usp_shipperlinersave.shipperlinerid;
        DELETE FROM tbl_shipperliner_mst m WHERE m.shipperlinerid = usp_shipperlinersave.shipperlinerid;
    ELSE
        UPDATE tbl_shipperliner_mst m SET
            shipperlinername = usp_shipperlinersave.shipperlinername,
            shipperlinercode = usp_shipperlinersave.shipperlinercode,
            contactperson = usp_shipperlinersave.contactperson, address1 = usp_shipperlinersave.address1,
            address2 = usp_shipperlinersave.address2, areacode = usp_shipperlinersave.areacode,
            city = usp_shipperlinersave.city, zipcode = usp_shipperlinersave.zipcode,
            state = usp_shipperlinersave.state, country = usp_shipperlinersave.country,
            phone = usp_shipperlinersave.phone, fax = usp_shipperlinersave.fax,
            emailid = usp_shipperlinersave.emailid, accountno = usp_shipperlinersave.accountno,
            cst = usp_shipperlinersave.cst, tinno = usp_shipperlinersave.tinno,
            website = usp_shipperlinersave.website, firstkgs = usp_shipperlinersave.firstkgs,
            uptokgs = usp_shipperlinersave.uptokgs, apxamt = usp_shipperlinersave.apxamt,
            speciallprice = usp_shipperlinersave.speciallprice, shippertype = usp_shipperlinersave.shippertype,
            dividedby = usp_shipperlinersave.dividedby, active = usp_shipperlinersave.active,
            modifyby = usp_shipperlinersave.modifyby, modifydate = usp_shipperlinersave.modifydate,
            bulkupload = usp_shipperlinersave.bulkupload, australiabom = usp_shipperlinersave.australiabom,
            upsupload = usp_shipperlinersave.upsupload, shippercountryid = usp_shipperlinersave.shippercountryid,
            shipstateid = usp_shipperlinersave.shipstateid, shipaddress3 = usp_shipperlinersave.shipaddress3,
            webshippername = usp_shipperlinersave.webshippername, webrate = usp_shipperlinersave.webrate,
            first_rank = usp_shipperlinersave.first_rank,
            bnumberuptocourier = usp_shipperlinersave.bnumberuptocourier,
            bnumberuptocargo = usp_shipperlinersave.bnumberuptocargo,
            termsandcondition = usp_shipperlinersave.termsandcondition
        WHERE m.shipperlinerid = usp_shipperlinersave.shipperlinerid;
    END IF;
END $$;

-- MasterService.ShipperLinerSave (Master.asmx.cs), detail rows
CREATE OR REPLACE FUNCTION uspshipperlinerdetailsave(
    shipperlinerid bigint DEFAULT NULL, minweight numeric DEFAULT NULL, maxweight numeric DEFAULT NULL,
    price numeric DEFAULT NULL, shipperlinerdtlid text DEFAULT NULL, isnetrate text DEFAULT NULL,
    optype text DEFAULT NULL)
RETURNS void LANGUAGE plpgsql AS $$
BEGIN
    IF lower(optype) = 'new' THEN
        INSERT INTO tbl_shipperliner_dtl (shipperlinerid, minweight, maxweight, price, isnetrate)
        VALUES (uspshipperlinerdetailsave.shipperlinerid, uspshipperlinerdetailsave.minweight,
                uspshipperlinerdetailsave.maxweight, uspshipperlinerdetailsave.price,
                uspshipperlinerdetailsave.isnetrate);
    ELSIF lower(optype) = 'delete' THEN
        DELETE FROM tbl_shipperliner_dtl d
        WHERE d.shipperlinerdtlid = NULLIF(uspshipperlinerdetailsave.shipperlinerdtlid, '')::bigint;
    ELSE
        UPDATE tbl_shipperliner_dtl d SET
            shipperlinerid = uspshipperlinerdetailsave.shipperlinerid,
            minweight = uspshipperlinerdetailsave.minweight, maxweight = uspshipperlinerdetailsave.maxweight,
            price = uspshipperlinerdetailsave.price, isnetrate = uspshipperlinerdetailsave.isnetrate
        WHERE d.shipperlinerdtlid = NULLIF(uspshipperlinerdetailsave.shipperlinerdtlid, '')::bigint;
    END IF;
END $$;

-- MasterService.ShipperLinerSave (Master.asmx.cs), source rows (a shipper liner's sources; no row id is sent)
CREATE OR REPLACE FUNCTION uspshipperlinersourcesave(
    shipperlinerid bigint DEFAULT NULL, sourceid bigint DEFAULT NULL, optype text DEFAULT NULL)
RETURNS void LANGUAGE plpgsql AS $$
BEGIN
    IF lower(optype) = 'delete' THEN
        DELETE FROM tbl_shipperliner_source s
        WHERE s.shipperlinerid = uspshipperlinersourcesave.shipperlinerid
          AND s.sourceid = uspshipperlinersourcesave.sourceid;
    ELSIF NOT EXISTS (SELECT 1 FROM tbl_shipperliner_source s
                      WHERE s.shipperlinerid = uspshipperlinersourcesave.shipperlinerid
                        AND s.sourceid = uspshipperlinersourcesave.sourceid) THEN
        INSERT INTO tbl_shipperliner_source (shipperlinerid, sourceid)
        VALUES (uspshipperlinersourcesave.shipperlinerid, uspshipperlinersourcesave.sourceid);
    END IF;
END $$;

-- ===================== Zone =====================
CREATE TABLE tbl_zone_hdr (
    zoneid bigserial PRIMARY KEY,
    zonecode text, zonename text, shipperid bigint, active text,
    createdby bigint, createddate text, modifiedby bigint, modifieddate text
);
CREATE TABLE tbl_zone_dtl (
    zonedtlid bigserial PRIMARY KEY,
    zoneid bigint, countryid bigint
);

-- MasterService.ZoneSave (Master.asmx.cs)
CREATE OR REPLACE FUNCTION usp_zoneheadersave(
    zonecode text DEFAULT NULL, zonename text DEFAULT NULL, shipperid bigint DEFAULT NULL,
    active text DEFAULT NULL, createdby bigint DEFAULT NULL, createddate text DEFAULT NULL,
    modifiedby bigint DEFAULT NULL, modifieddate text DEFAULT NULL, optype text DEFAULT NULL,
    INOUT zoneid bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    IF lower(optype) = 'new' THEN
        INSERT INTO tbl_zone_hdr (zonecode, zonename, shipperid, active, createdby, createddate)
        VALUES (usp_zoneheadersave.zonecode, usp_zoneheadersave.zonename, usp_zoneheadersave.shipperid,
                usp_zoneheadersave.active, usp_zoneheadersave.createdby, usp_zoneheadersave.createddate)
        RETURNING tbl_zone_hdr.zoneid INTO zoneid;
    ELSIF lower(optype) = 'delete' THEN
        DELETE FROM tbl_zone_dtl d WHERE d.zoneid = usp_zoneheadersave.zoneid;
        DELETE FROM tbl_zone_hdr h WHERE h.zoneid = usp_zoneheadersave.zoneid;
    ELSE
        UPDATE tbl_zone_hdr h SET zonecode = usp_zoneheadersave.zonecode, zonename = usp_zoneheadersave.zonename,
            shipperid = usp_zoneheadersave.shipperid, active = usp_zoneheadersave.active,
            modifiedby = usp_zoneheadersave.modifiedby, modifieddate = usp_zoneheadersave.modifieddate
        WHERE h.zoneid = usp_zoneheadersave.zoneid;
    END IF;
END $$;

-- MasterService.ZoneSave (Master.asmx.cs), detail rows
CREATE OR REPLACE FUNCTION usp_zonedetailsave(
    zoneid bigint DEFAULT NULL, countryid bigint DEFAULT NULL, zonedtlid text DEFAULT NULL,
    optype text DEFAULT NULL)
RETURNS void LANGUAGE plpgsql AS $$
BEGIN
    IF lower(optype) = 'new' THEN
        INSERT INTO tbl_zone_dtl (zoneid, countryid)
        VALUES (usp_zonedetailsave.zoneid, usp_zonedetailsave.countryid);
    ELSIF lower(optype) = 'delete' THEN
        DELETE FROM tbl_zone_dtl d WHERE d.zonedtlid = NULLIF(usp_zonedetailsave.zonedtlid, '')::bigint;
    ELSE
        UPDATE tbl_zone_dtl d SET zoneid = usp_zonedetailsave.zoneid, countryid = usp_zonedetailsave.countryid
        WHERE d.zonedtlid = NULLIF(usp_zonedetailsave.zonedtlid, '')::bigint;
    END IF;
END $$;

-- ===================== Branch log =====================
CREATE TABLE tbl_branchlog_hdr (
    branchlogid bigserial PRIMARY KEY,
    userid bigint, companyid bigint, createdby bigint, createddate text, modifyby bigint, modifydate text
);
CREATE TABLE tbl_branchlog_dtl (
    branchlogdtlid bigserial PRIMARY KEY,
    branchlogid bigint, branchid bigint
);

-- MasterService.BranchLogSave (Master.asmx.cs)
CREATE OR REPLACE FUNCTION usp_branchloghdrsave(
    userid bigint DEFAULT NULL, companyid bigint DEFAULT NULL, createdby bigint DEFAULT NULL,
    createddate text DEFAULT NULL, modifyby bigint DEFAULT NULL, modifydate text DEFAULT NULL,
    optype text DEFAULT NULL, INOUT branchlogid bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    IF lower(optype) = 'new' THEN
        INSERT INTO tbl_branchlog_hdr (userid, companyid, createdby, createddate, modifyby, modifydate)
        VALUES (usp_branchloghdrsave.userid, usp_branchloghdrsave.companyid, usp_branchloghdrsave.createdby,
                usp_branchloghdrsave.createddate, usp_branchloghdrsave.modifyby, usp_branchloghdrsave.modifydate)
        RETURNING tbl_branchlog_hdr.branchlogid INTO branchlogid;
    ELSIF lower(optype) = 'delete' THEN
        DELETE FROM tbl_branchlog_dtl d WHERE d.branchlogid = usp_branchloghdrsave.branchlogid;
        DELETE FROM tbl_branchlog_hdr h WHERE h.branchlogid = usp_branchloghdrsave.branchlogid;
    ELSE
        UPDATE tbl_branchlog_hdr h SET userid = usp_branchloghdrsave.userid,
            companyid = usp_branchloghdrsave.companyid,
            modifyby = usp_branchloghdrsave.modifyby, modifydate = usp_branchloghdrsave.modifydate
        WHERE h.branchlogid = usp_branchloghdrsave.branchlogid;
    END IF;
END $$;

-- MasterService.BranchLogSave (Master.asmx.cs), detail rows (branches of the log; no row id is sent)
CREATE OR REPLACE FUNCTION usp_branchlogdtlsave(
    branchlogid bigint DEFAULT NULL, branchid bigint DEFAULT NULL, optype text DEFAULT NULL)
RETURNS void LANGUAGE plpgsql AS $$
BEGIN
    IF lower(optype) = 'delete' THEN
        DELETE FROM tbl_branchlog_dtl d
        WHERE d.branchlogid = usp_branchlogdtlsave.branchlogid AND d.branchid = usp_branchlogdtlsave.branchid;
    ELSIF NOT EXISTS (SELECT 1 FROM tbl_branchlog_dtl d
                      WHERE d.branchlogid = usp_branchlogdtlsave.branchlogid
                        AND d.branchid = usp_branchlogdtlsave.branchid) THEN
        INSERT INTO tbl_branchlog_dtl (branchlogid, branchid)
        VALUES (usp_branchlogdtlsave.branchlogid, usp_branchlogdtlsave.branchid);
    END IF;
END $$;

-- ===================== Shipper price =====================
CREATE TABLE tbl_shipperprice_hdr (
    quoteid bigserial PRIMARY KEY,
    quoteno text, quotedate text, shipperid bigint, package text, sourcing text, remarks text,
    financialyear text, createdby bigint, createddate text, modifiedby bigint, modifieddate text
);
CREATE TABLE tbl_shipperprice_dtl (
    quotedtlid bigserial PRIMARY KEY,
    quoteid bigint, zoneid bigint, countryid bigint, package text, soucing text,
    minweight numeric, maxweight numeric, rate numeric, isnetrate text
);

-- MasterService.ShipperPriceSave (Master.asmx.cs)
CREATE OR REPLACE FUNCTION uspshipperpriceheadersave(
    quoteno text DEFAULT NULL, quotedate text DEFAULT NULL, shipperid bigint DEFAULT NULL,
    package text DEFAULT NULL, sourcing text DEFAULT NULL, remarks text DEFAULT NULL,
    financialyear text DEFAULT NULL, createdby bigint DEFAULT NULL, createddate text DEFAULT NULL,
    modifiedby bigint DEFAULT NULL, modifieddate text DEFAULT NULL, optype text DEFAULT NULL,
    INOUT quoteid bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    IF lower(optype) = 'new' THEN
        INSERT INTO tbl_shipperprice_hdr (quoteno, quotedate, shipperid, package, sourcing, remarks,
            financialyear, createdby, createddate)
        VALUES (uspshipperpriceheadersave.quoteno, uspshipperpriceheadersave.quotedate,
                uspshipperpriceheadersave.shipperid, uspshipperpriceheadersave.package,
                uspshipperpriceheadersave.sourcing, uspshipperpriceheadersave.remarks,
                uspshipperpriceheadersave.financialyear, uspshipperpriceheadersave.createdby,
                uspshipperpriceheadersave.createddate)
        RETURNING tbl_shipperprice_hdr.quoteid INTO quoteid;
    ELSIF lower(optype) = 'delete' THEN
        DELETE FROM tbl_shipperprice_dtl d WHERE d.quoteid = uspshipperpriceheadersave.quoteid;
        DELETE FROM tbl_shipperprice_hdr h WHERE h.quoteid = uspshipperpriceheadersave.quoteid;
    ELSE
        UPDATE tbl_shipperprice_hdr h SET quoteno = uspshipperpriceheadersave.quoteno,
            quotedate = uspshipperpriceheadersave.quotedate, shipperid = uspshipperpriceheadersave.shipperid,
            package = uspshipperpriceheadersave.package, sourcing = uspshipperpriceheadersave.sourcing,
            remarks = uspshipperpriceheadersave.remarks, financialyear = uspshipperpriceheadersave.financialyear,
            modifiedby = uspshipperpriceheadersave.modifiedby, modifieddate = uspshipperpriceheadersave.modifieddate
        WHERE h.quoteid = uspshipperpriceheadersave.quoteid;
    END IF;
END $$;

-- MasterService.ShipperPriceSave (Master.asmx.cs), detail rows
CREATE OR REPLACE FUNCTION uspshipperpricedetailsave(
    quoteid bigint DEFAULT NULL, zoneid bigint DEFAULT NULL, countryid bigint DEFAULT NULL,
    package text DEFAULT NULL, soucing text DEFAULT NULL, minweight numeric DEFAULT NULL,
    maxweight numeric DEFAULT NULL, rate numeric DEFAULT NULL, isnetrate text DEFAULT NULL,
    quotedtlid text DEFAULT NULL, optype text DEFAULT NULL)
RETURNS void LANGUAGE plpgsql AS $$
BEGIN
    IF lower(optype) = 'new' THEN
        INSERT INTO tbl_shipperprice_dtl (quoteid, zoneid, countryid, package, soucing, minweight, maxweight,
            rate, isnetrate)
        VALUES (uspshipperpricedetailsave.quoteid, uspshipperpricedetailsave.zoneid,
                uspshipperpricedetailsave.countryid, uspshipperpricedetailsave.package,
                uspshipperpricedetailsave.soucing, uspshipperpricedetailsave.minweight,
                uspshipperpricedetailsave.maxweight, uspshipperpricedetailsave.rate,
                uspshipperpricedetailsave.isnetrate);
    ELSIF lower(optype) = 'delete' THEN
        DELETE FROM tbl_shipperprice_dtl d
        WHERE d.quotedtlid = NULLIF(uspshipperpricedetailsave.quotedtlid, '')::bigint;
    ELSE
        UPDATE tbl_shipperprice_dtl d SET quoteid = uspshipperpricedetailsave.quoteid,
            zoneid = uspshipperpricedetailsave.zoneid, countryid = uspshipperpricedetailsave.countryid,
            package = uspshipperpricedetailsave.package, soucing = uspshipperpricedetailsave.soucing,
            minweight = uspshipperpricedetailsave.minweight, maxweight = uspshipperpricedetailsave.maxweight,
            rate = uspshipperpricedetailsave.rate, isnetrate = uspshipperpricedetailsave.isnetrate
        WHERE d.quotedtlid = NULLIF(uspshipperpricedetailsave.quotedtlid, '')::bigint;
    END IF;
END $$;

-- ===================== Country =====================
CREATE TABLE tbl_country_mst (
    countryid bigserial PRIMARY KEY,
    countryname text, countrycode text, remarks text, active text,
    createdby bigint, createddate text, modifyby bigint, modifydate text,
    cshortcode text, web_access text
);

-- MasterService.CountrySave (MasterService.asmx.cs)
CREATE OR REPLACE FUNCTION usp_country_save(
    countryname text DEFAULT NULL, countrycode text DEFAULT NULL, remarks text DEFAULT NULL,
    active text DEFAULT NULL, createdby bigint DEFAULT NULL, createddate text DEFAULT NULL,
    modifyby bigint DEFAULT NULL, modifydate text DEFAULT NULL, cshortcode text DEFAULT NULL,
    web_access text DEFAULT NULL, optype text DEFAULT NULL, INOUT countryid bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    IF lower(optype) = 'new' THEN
        INSERT INTO tbl_country_mst (countryname, countrycode, remarks, active, createdby, createddate,
            cshortcode, web_access)
        VALUES (usp_country_save.countryname, usp_country_save.countrycode, usp_country_save.remarks,
                usp_country_save.active, usp_country_save.createdby, usp_country_save.createddate,
                usp_country_save.cshortcode, usp_country_save.web_access)
        RETURNING tbl_country_mst.countryid INTO countryid;
    ELSIF lower(optype) = 'delete' THEN
        DELETE FROM tbl_country_mst m WHERE m.countryid = usp_country_save.countryid;
    ELSE
        UPDATE tbl_country_mst m SET countryname = usp_country_save.countryname,
            countrycode = usp_country_save.countrycode, remarks = usp_country_save.remarks,
            active = usp_country_save.active, modifyby = usp_country_save.modifyby,
            modifydate = usp_country_save.modifydate, cshortcode = usp_country_save.cshortcode,
            web_access = usp_country_save.web_access
        WHERE m.countryid = usp_country_save.countryid;
    END IF;
END $$;

-- ===================== State =====================
CREATE TABLE tbl_state_mst (
    stateid bigserial PRIMARY KEY,
    statename text, statecode text, code text, active text, countryid bigint,
    createdby bigint, createddate text, modifyby bigint, modifydate text
);

-- MasterService.StateSave (MasterService.asmx.cs)
CREATE OR REPLACE FUNCTION usp_state_save(
    statename text DEFAULT NULL, statecode text DEFAULT NULL, code text DEFAULT NULL,
    active text DEFAULT NULL, createdby bigint DEFAULT NULL, createddate text DEFAULT NULL,
    modifyby bigint DEFAULT NULL, modifydate text DEFAULT NULL, countryid bigint DEFAULT NULL,
    optype text DEFAULT NULL, INOUT stateid bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    IF lower(optype) = 'new' THEN
        INSERT INTO tbl_state_mst (statename, statecode, code, active, countryid, createdby, createddate)
        VALUES (usp_state_save.statename, usp_state_save.statecode, usp_state_save.code, usp_state_save.active,
                usp_state_save.countryid, usp_state_save.createdby, usp_state_save.createddate)
        RETURNING tbl_state_mst.stateid INTO stateid;
    ELSIF lower(optype) = 'delete' THEN
        DELETE FROM tbl_state_mst m WHERE m.stateid = usp_state_save.stateid;
    ELSE
        UPDATE tbl_state_mst m SET statename = usp_state_save.statename, statecode = usp_state_save.statecode,
            code = usp_state_save.code, active = usp_state_save.active, countryid = usp_state_save.countryid,
            modifyby = usp_state_save.modifyby, modifydate = usp_state_save.modifydate
        WHERE m.stateid = usp_state_save.stateid;
    END IF;
END $$;

-- ===================== UOM =====================
CREATE TABLE tbl_uom_mst (
    uomid bigserial PRIMARY KEY,
    uomdescription text, uomcode text, defaultuom text,
    createdby bigint, createddate text, modifyby bigint, modifydate text
);

-- MasterService.UomSave (MasterService.asmx.cs)
CREATE OR REPLACE FUNCTION usp_uom_save_new(
    uomdescription text DEFAULT NULL, uomcode text DEFAULT NULL, defaultuom text DEFAULT NULL,
    createdby bigint DEFAULT NULL, createddate text DEFAULT NULL, modifyby bigint DEFAULT NULL,
    modifydate text DEFAULT NULL, optype text DEFAULT NULL, INOUT uomid bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    IF lower(optype) = 'new' THEN
        INSERT INTO tbl_uom_mst (uomdescription, uomcode, defaultuom, createdby, createddate)
        VALUES (usp_uom_save_new.uomdescription, usp_uom_save_new.uomcode, usp_uom_save_new.defaultuom,
                usp_uom_save_new.createdby, usp_uom_save_new.createddate)
        RETURNING tbl_uom_mst.uomid INTO uomid;
    ELSIF lower(optype) = 'delete' THEN
        DELETE FROM tbl_uom_mst m WHERE m.uomid = usp_uom_save_new.uomid;
    ELSE
        UPDATE tbl_uom_mst m SET uomdescription = usp_uom_save_new.uomdescription,
            uomcode = usp_uom_save_new.uomcode, defaultuom = usp_uom_save_new.defaultuom,
            modifyby = usp_uom_save_new.modifyby, modifydate = usp_uom_save_new.modifydate
        WHERE m.uomid = usp_uom_save_new.uomid;
    END IF;
END $$;

-- ===================== Source =====================
CREATE TABLE tbl_source_mst (
    sourceid bigserial PRIMARY KEY,
    sourcename text, active bigint,
    createdby bigint, createddate text, modifiedby bigint, modifieddate text
);

-- MasterService.SourceSave (MasterService.asmx.cs)
CREATE OR REPLACE FUNCTION uspsourcesave(
    sourcename text DEFAULT NULL, active bigint DEFAULT NULL, createdby bigint DEFAULT NULL,
    createddate text DEFAULT NULL, modifiedby bigint DEFAULT NULL, modifieddate text DEFAULT NULL,
    optype text DEFAULT NULL, INOUT sourceid bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    IF lower(optype) = 'new' THEN
        INSERT INTO tbl_source_mst (sourcename, active, createdby, createddate)
        VALUES (uspsourcesave.sourcename, uspsourcesave.active, uspsourcesave.createdby, uspsourcesave.createddate)
        RETURNING tbl_source_mst.sourceid INTO sourceid;
    ELSIF lower(optype) = 'delete' THEN
        DELETE FROM tbl_source_mst m WHERE m.sourceid = uspsourcesave.sourceid;
    ELSE
        UPDATE tbl_source_mst m SET sourcename = uspsourcesave.sourcename, active = uspsourcesave.active,
            modifiedby = uspsourcesave.modifiedby, modifieddate = uspsourcesave.modifieddate
        WHERE m.sourceid = uspsourcesave.sourceid;
    END IF;
END $$;

-- ===================== Complaint register mail log =====================
CREATE TABLE tbl_complaint_maillog (
    logid bigserial PRIMARY KEY,
    customerid bigint, companyid bigint, branchid bigint, bookingid bigint,
    shipmenttype text, frommail text, tomail text, cc text, bcc text, subject text, body text,
    sentdate text, sentby text, status text, actionstatus text, attachment text
);

-- MasterService.ComplaintMaillogSave (MasterService.asmx.cs); no OpType is sent: LogId 0 inserts, else updates
CREATE OR REPLACE FUNCTION usp_complaintregistermaillog_save(
    customerid numeric DEFAULT NULL, companyid numeric DEFAULT NULL, branchid numeric DEFAULT NULL,
    bookingid numeric DEFAULT NULL, shipmenttype text DEFAULT NULL, frommail text DEFAULT NULL,
    tomail text DEFAULT NULL, cc text DEFAULT NULL, bcc text DEFAULT NULL, subject text DEFAULT NULL,
    body text DEFAULT NULL, sentdate text DEFAULT NULL, sentby text DEFAULT NULL, status text DEFAULT NULL,
    actionstatus text DEFAULT NULL, attachment text DEFAULT NULL, INOUT logid bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    IF COALESCE(logid, 0) = 0 THEN
        INSERT INTO tbl_complaint_maillog (customerid, companyid, branchid, bookingid, shipmenttype, frommail,
            tomail, cc, bcc, subject, body, sentdate, sentby, status, actionstatus, attachment)
        VALUES (usp_complaintregistermaillog_save.customerid, usp_complaintregistermaillog_save.companyid,
                usp_complaintregistermaillog_save.branchid, usp_complaintregistermaillog_save.bookingid,
                usp_complaintregistermaillog_save.shipmenttype, usp_complaintregistermaillog_save.frommail,
                usp_complaintregistermaillog_save.tomail, usp_complaintregistermaillog_save.cc,
                usp_complaintregistermaillog_save.bcc, usp_complaintregistermaillog_save.subject,
                usp_complaintregistermaillog_save.body, usp_complaintregistermaillog_save.sentdate,
                usp_complaintregistermaillog_save.sentby, usp_complaintregistermaillog_save.status,
                usp_complaintregistermaillog_save.actionstatus, usp_complaintregistermaillog_save.attachment)
        RETURNING tbl_complaint_maillog.logid INTO logid;
    ELSE
        UPDATE tbl_complaint_maillog m SET customerid = usp_complaintregistermaillog_save.customerid,
            companyid = usp_complaintregistermaillog_save.companyid,
            branchid = usp_complaintregistermaillog_save.branchid,
            bookingid = usp_complaintregistermaillog_save.bookingid,
            shipmenttype = usp_complaintregistermaillog_save.shipmenttype,
            frommail = usp_complaintregistermaillog_save.frommail, tomail = usp_complaintregistermaillog_save.tomail,
            cc = usp_complaintregistermaillog_save.cc, bcc = usp_complaintregistermaillog_save.bcc,
            subject = usp_complaintregistermaillog_save.subject, body = usp_complaintregistermaillog_save.body,
            sentdate = usp_complaintregistermaillog_save.sentdate, sentby = usp_complaintregistermaillog_save.sentby,
            status = usp_complaintregistermaillog_save.status,
            actionstatus = usp_complaintregistermaillog_save.actionstatus,
            attachment = usp_complaintregistermaillog_save.attachment
        WHERE m.logid = usp_complaintregistermaillog_save.logid;
    END IF;
END $$;

-- ===================== Track =====================
CREATE TABLE tbl_track_mst (
    trackid bigserial PRIMARY KEY,
    trackname text, bookwise text, couriertracksno bigint, cargotracksno bigint
);

-- MasterService.TrackSave (MasterService.asmx.cs)
CREATE OR REPLACE FUNCTION usptracksave(
    trackname text DEFAULT NULL, bookwise text DEFAULT NULL, couriertracksno bigint DEFAULT NULL,
    cargotracksno bigint DEFAULT NULL, optype text DEFAULT NULL, INOUT trackid bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    IF lower(optype) = 'new' THEN
        INSERT INTO tbl_track_mst (trackname, bookwise, couriertracksno, cargotracksno)
        VALUES (usptracksave.trackname, usptracksave.bookwise, usptracksave.couriertracksno,
                usptracksave.cargotracksno)
        RETURNING tbl_track_mst.trackid INTO trackid;
    ELSIF lower(optype) = 'delete' THEN
        DELETE FROM tbl_track_mst m WHERE m.trackid = usptracksave.trackid;
    ELSE
        UPDATE tbl_track_mst m SET trackname = usptracksave.trackname, bookwise = usptracksave.bookwise,
            couriertracksno = usptracksave.couriertracksno, cargotracksno = usptracksave.cargotracksno
        WHERE m.trackid = usptracksave.trackid;
    END IF;
END $$;

-- ===================== Sales executive =====================
CREATE TABLE tbl_salesexecutive_mst (
    salesexcutiveid bigserial PRIMARY KEY,
    salesexcutivename text, salesexcutivecode text, contactno text, active text,
    createdby bigint, createddate text, modifyby bigint, modifydate text
);

-- MasterService.SalesExecutiveSave (MasterService.asmx.cs)
CREATE OR REPLACE FUNCTION usp_salesexecutivesave(
    salesexcutivename text DEFAULT NULL, salesexcutivecode text DEFAULT NULL, contactno text DEFAULT NULL,
    active text DEFAULT NULL, createdby bigint DEFAULT NULL, createddate text DEFAULT NULL,
    modifyby bigint DEFAULT NULL, modifydate text DEFAULT NULL, optype text DEFAULT NULL,
    INOUT salesexcutiveid bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    IF lower(optype) = 'new' THEN
        INSERT INTO tbl_salesexecutive_mst (salesexcutivename, salesexcutivecode, contactno, active,
            createdby, createddate)
        VALUES (usp_salesexecutivesave.salesexcutivename, usp_salesexecutivesave.salesexcutivecode,
                usp_salesexecutivesave.contactno, usp_salesexecutivesave.active,
                usp_salesexecutivesave.createdby, usp_salesexecutivesave.createddate)
        RETURNING tbl_salesexecutive_mst.salesexcutiveid INTO salesexcutiveid;
    ELSIF lower(optype) = 'delete' THEN
        DELETE FROM tbl_salesexecutive_mst m WHERE m.salesexcutiveid = usp_salesexecutivesave.salesexcutiveid;
    ELSE
        UPDATE tbl_salesexecutive_mst m SET salesexcutivename = usp_salesexecutivesave.salesexcutivename,
            salesexcutivecode = usp_salesexecutivesave.salesexcutivecode,
            contactno = usp_salesexecutivesave.contactno, active = usp_salesexecutivesave.active,
            modifyby = usp_salesexecutivesave.modifyby, modifydate = usp_salesexecutivesave.modifydate
        WHERE m.salesexcutiveid = usp_salesexecutivesave.salesexcutiveid;
    END IF;
END $$;

-- ===================== Terms and conditions =====================
CREATE TABLE tbl_termsandcondition_hdr (
    termsandconditionid bigserial PRIMARY KEY,
    companyid bigint, createdby bigint, createddate text, modifyby bigint, modifydate text
);
CREATE TABLE tbl_termsandcondition_dtl (
    termsandconditiondtlid bigserial PRIMARY KEY,
    termsandconditionid bigint, slno bigint, termsandconditions text
);

-- MasterService.TermsandConditionSave (MasterService.asmx.cs)
CREATE OR REPLACE FUNCTION usp_termsandconditionheadersave(
    companyid bigint DEFAULT NULL, createdby bigint DEFAULT NULL, createddate text DEFAULT NULL,
    modifyby bigint DEFAULT NULL, modifydate text DEFAULT NULL, optype text DEFAULT NULL,
    INOUT termsandconditionid bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    IF lower(optype) = 'new' THEN
        INSERT INTO tbl_termsandcondition_hdr (companyid, createdby, createddate)
        VALUES (usp_termsandconditionheadersave.companyid, usp_termsandconditionheadersave.createdby,
                usp_termsandconditionheadersave.createddate)
        RETURNING tbl_termsandcondition_hdr.termsandconditionid INTO termsandconditionid;
    ELSIF lower(optype) = 'delete' THEN
        DELETE FROM tbl_termsandcondition_dtl d
        WHERE d.termsandconditionid = usp_termsandconditionheadersave.termsandconditionid;
        DELETE FROM tbl_termsandcondition_hdr h
        WHERE h.termsandconditionid = usp_termsandconditionheadersave.termsandconditionid;
    ELSE
        UPDATE tbl_termsandcondition_hdr h SET companyid = usp_termsandconditionheadersave.companyid,
            modifyby = usp_termsandconditionheadersave.modifyby,
            modifydate = usp_termsandconditionheadersave.modifydate
        WHERE h.termsandconditionid = usp_termsandconditionheadersave.termsandconditionid;
    END IF;
END $$;

-- MasterService.TermsandConditionSave (MasterService.asmx.cs), detail rows keyed by header id and Slno
CREATE OR REPLACE FUNCTION usp_termsandconditiondetailsave(
    termsandconditionid bigint DEFAULT NULL, slno bigint DEFAULT NULL, termsandconditions text DEFAULT NULL,
    optype text DEFAULT NULL)
RETURNS void LANGUAGE plpgsql AS $$
BEGIN
    IF lower(optype) = 'new' THEN
        INSERT INTO tbl_termsandcondition_dtl (termsandconditionid, slno, termsandconditions)
        VALUES (usp_termsandconditiondetailsave.termsandconditionid, usp_termsandconditiondetailsave.slno,
                usp_termsandconditiondetailsave.termsandconditions);
    ELSIF lower(optype) = 'delete' THEN
        DELETE FROM tbl_termsandcondition_dtl d
        WHERE d.termsandconditionid = usp_termsandconditiondetailsave.termsandconditionid
          AND d.slno = usp_termsandconditiondetailsave.slno;
    ELSE
        UPDATE tbl_termsandcondition_dtl d SET termsandconditions = usp_termsandconditiondetailsave.termsandconditions
        WHERE d.termsandconditionid = usp_termsandconditiondetailsave.termsandconditionid
          AND d.slno = usp_termsandconditiondetailsave.slno;
    END IF;
END $$;

-- ===================== Tax =====================
CREATE TABLE tbl_tax_mst (
    taxid bigserial PRIMARY KEY,
    taxname text, taxcode text, taxpercent numeric, remark text, active text,
    createdby bigint, createddate text, modifyby bigint, modifydate text
);

-- MasterService.TaxSave (MasterService.3.cs)
CREATE OR REPLACE FUNCTION usp_taxsave(
    taxname text DEFAULT NULL, taxcode text DEFAULT NULL, taxpercent numeric DEFAULT NULL,
    remark text DEFAULT NULL, active text DEFAULT NULL, createdby bigint DEFAULT NULL,
    createddate text DEFAULT NULL, modifyby bigint DEFAULT NULL, modifydate text DEFAULT NULL,
    optype text DEFAULT NULL, INOUT taxid bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    IF lower(optype) = 'new' THEN
        INSERT INTO tbl_tax_mst (taxname, taxcode, taxpercent, remark, active, createdby, createddate)
        VALUES (usp_taxsave.taxname, usp_taxsave.taxcode, usp_taxsave.taxpercent, usp_taxsave.remark,
                usp_taxsave.active, usp_taxsave.createdby, usp_taxsave.createddate)
        RETURNING tbl_tax_mst.taxid INTO taxid;
    ELSIF lower(optype) = 'delete' THEN
        DELETE FROM tbl_tax_mst m WHERE m.taxid = usp_taxsave.taxid;
    ELSE
        UPDATE tbl_tax_mst m SET taxname = usp_taxsave.taxname, taxcode = usp_taxsave.taxcode,
            taxpercent = usp_taxsave.taxpercent, remark = usp_taxsave.remark, active = usp_taxsave.active,
            modifyby = usp_taxsave.modifyby, modifydate = usp_taxsave.modifydate
        WHERE m.taxid = usp_taxsave.taxid;
    END IF;
END $$;

-- ===================== Follow-ups =====================
CREATE TABLE tbl_followup_mst (
    followupid bigserial PRIMARY KEY,
    followupname text, followupcode text, active text,
    createdby bigint, createddate text, modifyby bigint, modifydate text
);

-- MasterService.FollowUpsSave (MasterService.3.cs)
CREATE OR REPLACE FUNCTION usp_followupsave(
    followupname text DEFAULT NULL, followupcode text DEFAULT NULL, active text DEFAULT NULL,
    createdby bigint DEFAULT NULL, createddate text DEFAULT NULL, modifyby bigint DEFAULT NULL,
    modifydate text DEFAULT NULL, optype text DEFAULT NULL, INOUT followupid bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    IF lower(optype) = 'new' THEN
        INSERT INTO tbl_followup_mst (followupname, followupcode, active, createdby, createddate)
        VALUES (usp_followupsave.followupname, usp_followupsave.followupcode, usp_followupsave.active,
                usp_followupsave.createdby, usp_followupsave.createddate)
        RETURNING tbl_followup_mst.followupid INTO followupid;
    ELSIF lower(optype) = 'delete' THEN
        DELETE FROM tbl_followup_mst m WHERE m.followupid = usp_followupsave.followupid;
    ELSE
        UPDATE tbl_followup_mst m SET followupname = usp_followupsave.followupname,
            followupcode = usp_followupsave.followupcode, active = usp_followupsave.active,
            modifyby = usp_followupsave.modifyby, modifydate = usp_followupsave.modifydate
        WHERE m.followupid = usp_followupsave.followupid;
    END IF;
END $$;

-- ===================== Referral source =====================
CREATE TABLE tbl_referralsource_mst (
    referralsourceid bigserial PRIMARY KEY,
    referralsourcename text, referralsourcecode text, active text,
    createdby bigint, createddate text, modifyby bigint, modifydate text
);

-- MasterService.ReferralSourceSave (MasterService.3.cs)
CREATE OR REPLACE FUNCTION usp_referralsourcesave(
    referralsourcename text DEFAULT NULL, referralsourcecode text DEFAULT NULL, active text DEFAULT NULL,
    createdby bigint DEFAULT NULL, createddate text DEFAULT NULL, modifyby bigint DEFAULT NULL,
    modifydate text DEFAULT NULL, optype text DEFAULT NULL, INOUT referralsourceid bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    IF lower(optype) = 'new' THEN
        INSERT INTO tbl_referralsource_mst (referralsourcename, referralsourcecode, active, createdby, createddate)
        VALUES (usp_referralsourcesave.referralsourcename, usp_referralsourcesave.referralsourcecode,
                usp_referralsourcesave.active, usp_referralsourcesave.createdby, usp_referralsourcesave.createddate)
        RETURNING tbl_referralsource_mst.referralsourceid INTO referralsourceid;
    ELSIF lower(optype) = 'delete' THEN
        DELETE FROM tbl_referralsource_mst m WHERE m.referralsourceid = usp_referralsourcesave.referralsourceid;
    ELSE
        UPDATE tbl_referralsource_mst m SET referralsourcename = usp_referralsourcesave.referralsourcename,
            referralsourcecode = usp_referralsourcesave.referralsourcecode, active = usp_referralsourcesave.active,
            modifyby = usp_referralsourcesave.modifyby, modifydate = usp_referralsourcesave.modifydate
        WHERE m.referralsourceid = usp_referralsourcesave.referralsourceid;
    END IF;
END $$;

-- ===================== Container (shared name: tbl_container, key containerid) =====================
CREATE TABLE tbl_container (
    containerid bigserial PRIMARY KEY,
    containername text, containercode text, active text,
    created_by bigint, created_on text, modified_by bigint, modified_on text
);

-- MasterService.ContainerSave (MasterService.3.cs); a Delete of a container that group G's rows name
-- fails with foreign_key_violation (answered as "547")
CREATE OR REPLACE FUNCTION usp_container_save(
    containername text DEFAULT NULL, containercode text DEFAULT NULL, active text DEFAULT NULL,
    created_by bigint DEFAULT NULL, created_on text DEFAULT NULL, modified_by bigint DEFAULT NULL,
    modified_on text DEFAULT NULL, optype text DEFAULT NULL, INOUT containerid bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    IF lower(optype) = 'new' THEN
        INSERT INTO tbl_container (containername, containercode, active, created_by, created_on)
        VALUES (usp_container_save.containername, usp_container_save.containercode, usp_container_save.active,
                usp_container_save.created_by, usp_container_save.created_on)
        RETURNING tbl_container.containerid INTO containerid;
    ELSIF lower(optype) = 'delete' THEN
        DELETE FROM tbl_container m WHERE m.containerid = usp_container_save.containerid;
    ELSE
        UPDATE tbl_container m SET containername = usp_container_save.containername,
            containercode = usp_container_save.containercode, active = usp_container_save.active,
            modified_by = usp_container_save.modified_by, modified_on = usp_container_save.modified_on
        WHERE m.containerid = usp_container_save.containerid;
    END IF;
END $$;

-- ===================== Fuel charge =====================
CREATE TABLE tbl_fuelcharge_hdr (
    quoteid bigserial PRIMARY KEY,
    quoteno bigint, quotedate text, shipperlinerid bigint, remarks text,
    createdby bigint, createdon text, modifiedby bigint, modifiedon text
);
CREATE TABLE tbl_fuelcharge_dtl (
    quotedetailid bigserial PRIMARY KEY,
    quoteid bigint, shipperlinerid bigint, fromdate text, todate text, fuelcharge numeric
);

-- MasterService.FualChargeSave (MasterService.3.cs)
CREATE OR REPLACE FUNCTION usp_fuelchargeheadersave(
    quoteno bigint DEFAULT NULL, quotedate text DEFAULT NULL, shipperlinerid bigint DEFAULT NULL,
    remarks text DEFAULT NULL, createdby bigint DEFAULT NULL, createdon text DEFAULT NULL,
    modifiedby bigint DEFAULT NULL, modifiedon text DEFAULT NULL, optype text DEFAULT NULL,
    INOUT quoteid bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    IF lower(optype) = 'new' THEN
        INSERT INTO tbl_fuelcharge_hdr (quoteno, quotedate, shipperlinerid, remarks, createdby, createdon)
        VALUES (usp_fuelchargeheadersave.quoteno, usp_fuelchargeheadersave.quotedate,
                usp_fuelchargeheadersave.shipperlinerid, usp_fuelchargeheadersave.remarks,
                usp_fuelchargeheadersave.createdby, usp_fuelchargeheadersave.createdon)
        RETURNING tbl_fuelcharge_hdr.quoteid INTO quoteid;
    ELSIF lower(optype) = 'delete' THEN
        DELETE FROM tbl_fuelcharge_dtl d WHERE d.quoteid = usp_fuelchargeheadersave.quoteid;
        DELETE FROM tbl_fuelcharge_hdr h WHERE h.quoteid = usp_fuelchargeheadersave.quoteid;
    ELSE
        UPDATE tbl_fuelcharge_hdr h SET quoteno = usp_fuelchargeheadersave.quoteno,
            quotedate = usp_fuelchargeheadersave.quotedate, shipperlinerid = usp_fuelchargeheadersave.shipperlinerid,
            remarks = usp_fuelchargeheadersave.remarks, modifiedby = usp_fuelchargeheadersave.modifiedby,
            modifiedon = usp_fuelchargeheadersave.modifiedon
        WHERE h.quoteid = usp_fuelchargeheadersave.quoteid;
    END IF;
END $$;

-- MasterService.FualChargeSave (MasterService.3.cs), detail rows
CREATE OR REPLACE FUNCTION usp_fuelchargedetailsave(
    quoteid bigint DEFAULT NULL, shipperlinerid bigint DEFAULT NULL, fromdate text DEFAULT NULL,
    todate text DEFAULT NULL, fuelcharge numeric DEFAULT NULL, quotedetailid text DEFAULT NULL,
    optype text DEFAULT NULL)
RETURNS void LANGUAGE plpgsql AS $$
BEGIN
    IF lower(optype) = 'new' THEN
        INSERT INTO tbl_fuelcharge_dtl (quoteid, shipperlinerid, fromdate, todate, fuelcharge)
        VALUES (usp_fuelchargedetailsave.quoteid, usp_fuelchargedetailsave.shipperlinerid,
                usp_fuelchargedetailsave.fromdate, usp_fuelchargedetailsave.todate,
                usp_fuelchargedetailsave.fuelcharge);
    ELSIF lower(optype) = 'delete' THEN
        DELETE FROM tbl_fuelcharge_dtl d
        WHERE d.quotedetailid = NULLIF(usp_fuelchargedetailsave.quotedetailid, '')::bigint;
    ELSE
        UPDATE tbl_fuelcharge_dtl d SET quoteid = usp_fuelchargedetailsave.quoteid,
            shipperlinerid = usp_fuelchargedetailsave.shipperlinerid, fromdate = usp_fuelchargedetailsave.fromdate,
            todate = usp_fuelchargedetailsave.todate, fuelcharge = usp_fuelchargedetailsave.fuelcharge
        WHERE d.quotedetailid = NULLIF(usp_fuelchargedetailsave.quotedetailid, '')::bigint;
    END IF;
END $$;

-- ===================== Cargo standard price list =====================
CREATE TABLE tbl_cargostdprice_hdr (
    quoteid bigserial PRIMARY KEY,
    quoteno bigint, quotedate text, agentid bigint, shipmode text, remarks text, financialyear text,
    createdby bigint, createddate text, modifiedby bigint, modifieddate text
);
CREATE TABLE tbl_cargostdprice_dtl (
    cargostdpricedtlid bigserial PRIMARY KEY,
    quoteid bigint, boxtypeid text, boxsizeid text, countryid text, sourceid numeric,
    shipperprice numeric, profit numeric, netrate numeric
);

-- MasterService.CargoStdPriceSave (MasterService.3.cs)
CREATE OR REPLACE FUNCTION usp_cargostdprincelist_hdr_save(
    quoteno bigint DEFAULT NULL, quotedate text DEFAULT NULL, agentid bigint DEFAULT NULL,
    shipmode text DEFAULT NULL, remarks text DEFAULT NULL, createdby bigint DEFAULT NULL,
    createddate text DEFAULT NULL, modifiedby bigint DEFAULT NULL, modifieddate text DEFAULT NULL,
    financialyear text DEFAULT NULL, optype text DEFAULT NULL, INOUT quoteid bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    IF lower(optype) = 'new' THEN
        INSERT INTO tbl_cargostdprice_hdr (quoteno, quotedate, agentid, shipmode, remarks, financialyear,
            createdby, createddate)
        VALUES (usp_cargostdprincelist_hdr_save.quoteno, usp_cargostdprincelist_hdr_save.quotedate,
                usp_cargostdprincelist_hdr_save.agentid, usp_cargostdprincelist_hdr_save.shipmode,
                usp_cargostdprincelist_hdr_save.remarks, usp_cargostdprincelist_hdr_save.financialyear,
                usp_cargostdprincelist_hdr_save.createdby, usp_cargostdprincelist_hdr_save.createddate)
        RETURNING tbl_cargostdprice_hdr.quoteid INTO quoteid;
    ELSIF lower(optype) = 'delete' THEN
        DELETE FROM tbl_cargostdprice_dtl d WHERE d.quoteid = usp_cargostdprincelist_hdr_save.quoteid;
        DELETE FROM tbl_cargostdprice_hdr h WHERE h.quoteid = usp_cargostdprincelist_hdr_save.quoteid;
    ELSE
        UPDATE tbl_cargostdprice_hdr h SET quoteno = usp_cargostdprincelist_hdr_save.quoteno,
            quotedate = usp_cargostdprincelist_hdr_save.quotedate, agentid = usp_cargostdprincelist_hdr_save.agentid,
            shipmode = usp_cargostdprincelist_hdr_save.shipmode, remarks = usp_cargostdprincelist_hdr_save.remarks,
            financialyear = usp_cargostdprincelist_hdr_save.financialyear,
            modifiedby = usp_cargostdprincelist_hdr_save.modifiedby,
            modifieddate = usp_cargostdprincelist_hdr_save.modifieddate
        WHERE h.quoteid = usp_cargostdprincelist_hdr_save.quoteid;
    END IF;
END $$;

-- MasterService.CargoStdPriceSave (MasterService.3.cs), detail rows; no row id is sent, so a row is
-- the header id with box type, box size, country and source
CREATE OR REPLACE FUNCTION usp_cargostdprincelist_dtl_save(
    quoteid bigint DEFAULT NULL, boxtypeid text DEFAULT NULL, boxsizeid text DEFAULT NULL,
    countryid text DEFAULT NULL, sourceid numeric DEFAULT NULL, shipperprice numeric DEFAULT NULL,
    profit numeric DEFAULT NULL, netrate numeric DEFAULT NULL, optype text DEFAULT NULL)
RETURNS void LANGUAGE plpgsql AS $$
BEGIN
    IF lower(optype) = 'new' THEN
        INSERT INTO tbl_cargostdprice_dtl (quoteid, boxtypeid, boxsizeid, countryid, sourceid, shipperprice,
            profit, netrate)
        VALUES (usp_cargostdprincelist_dtl_save.quoteid, usp_cargostdprincelist_dtl_save.boxtypeid,
                usp_cargostdprincelist_dtl_save.boxsizeid, usp_cargostdprincelist_dtl_save.countryid,
                usp_cargostdprincelist_dtl_save.sourceid, usp_cargostdprincelist_dtl_save.shipperprice,
                usp_cargostdprincelist_dtl_save.profit, usp_cargostdprincelist_dtl_save.netrate);
    ELSIF lower(optype) = 'delete' THEN
        DELETE FROM tbl_cargostdprice_dtl d
        WHERE d.quoteid = usp_cargostdprincelist_dtl_save.quoteid
          AND d.boxtypeid IS NOT DISTINCT FROM usp_cargostdprincelist_dtl_save.boxtypeid
          AND d.boxsizeid IS NOT DISTINCT FROM usp_cargostdprincelist_dtl_save.boxsizeid
          AND d.countryid IS NOT DISTINCT FROM usp_cargostdprincelist_dtl_save.countryid
          AND d.sourceid IS NOT DISTINCT FROM usp_cargostdprincelist_dtl_save.sourceid;
    ELSE
        UPDATE tbl_cargostdprice_dtl d SET shipperprice = usp_cargostdprincelist_dtl_save.shipperprice,
            profit = usp_cargostdprincelist_dtl_save.profit, netrate = usp_cargostdprincelist_dtl_save.netrate
        WHERE d.quoteid = usp_cargostdprincelist_dtl_save.quoteid
          AND d.boxtypeid IS NOT DISTINCT FROM usp_cargostdprincelist_dtl_save.boxtypeid
          AND d.boxsizeid IS NOT DISTINCT FROM usp_cargostdprincelist_dtl_save.boxsizeid
          AND d.countryid IS NOT DISTINCT FROM usp_cargostdprincelist_dtl_save.countryid
          AND d.sourceid IS NOT DISTINCT FROM usp_cargostdprincelist_dtl_save.sourceid;
    END IF;
END $$;

-- ===================== Box type =====================
CREATE TABLE tbl_boxtype_mst (
    boxtypeid bigserial PRIMARY KEY,
    boxtype text, active text,
    createdby bigint, createddate text, modifyby bigint, modifydate text
);

-- MasterService.BoxTypeSave (TrnsMasterWB.asmx.cs)
CREATE OR REPLACE FUNCTION usp_boxtype_save(
    boxtype text DEFAULT NULL, active text DEFAULT NULL, createdby bigint DEFAULT NULL,
    createddate text DEFAULT NULL, modifyby bigint DEFAULT NULL, modifydate text DEFAULT NULL,
    optype text DEFAULT NULL, INOUT boxtypeid bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    IF lower(optype) = 'new' THEN
        INSERT INTO tbl_boxtype_mst (boxtype, active, createdby, createddate)
        VALUES (usp_boxtype_save.boxtype, usp_boxtype_save.active, usp_boxtype_save.createdby,
                usp_boxtype_save.createddate)
        RETURNING tbl_boxtype_mst.boxtypeid INTO boxtypeid;
    ELSIF lower(optype) = 'delete' THEN
        DELETE FROM tbl_boxtype_mst m WHERE m.boxtypeid = usp_boxtype_save.boxtypeid;
    ELSE
        UPDATE tbl_boxtype_mst m SET boxtype = usp_boxtype_save.boxtype, active = usp_boxtype_save.active,
            modifyby = usp_boxtype_save.modifyby, modifydate = usp_boxtype_save.modifydate
        WHERE m.boxtypeid = usp_boxtype_save.boxtypeid;
    END IF;
END $$;

-- ===================== Driver =====================
CREATE TABLE tbl_driver_mst (
    driverid bigserial PRIMARY KEY,
    branchid text, driver text, licenseno text, expirydate text, active text,
    createdby bigint, createddate text, modifyby bigint, modifydate text
);

-- MasterService.DriverSave (TrnsMasterWB.asmx.cs)
CREATE OR REPLACE FUNCTION usp_driver_save(
    branchid text DEFAULT NULL, driver text DEFAULT NULL, licenseno text DEFAULT NULL,
    expirydate text DEFAULT NULL, active text DEFAULT NULL, createdby bigint DEFAULT NULL,
    createddate text DEFAULT NULL, modifyby bigint DEFAULT NULL, modifydate text DEFAULT NULL,
    optype text DEFAULT NULL, INOUT driverid bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    IF lower(optype) = 'new' THEN
        INSERT INTO tbl_driver_mst (branchid, driver, licenseno, expirydate, active, createdby, createddate)
        VALUES (usp_driver_save.branchid, usp_driver_save.driver, usp_driver_save.licenseno,
                usp_driver_save.expirydate, usp_driver_save.active, usp_driver_save.createdby,
                usp_driver_save.createddate)
        RETURNING tbl_driver_mst.driverid INTO driverid;
    ELSIF lower(optype) = 'delete' THEN
        DELETE FROM tbl_driver_mst m WHERE m.driverid = usp_driver_save.driverid;
    ELSE
        UPDATE tbl_driver_mst m SET branchid = usp_driver_save.branchid, driver = usp_driver_save.driver,
            licenseno = usp_driver_save.licenseno, expirydate = usp_driver_save.expirydate,
            active = usp_driver_save.active, modifyby = usp_driver_save.modifyby,
            modifydate = usp_driver_save.modifydate
        WHERE m.driverid = usp_driver_save.driverid;
    END IF;
END $$;

-- Group E: masters, part 2 (MasterService.2.asmx.cs, MasterService.2.cs, MasterService.3.asmx.cs, MasterService.4.cs)
-- Prices, pickup charges, shipper weights, travel masters and bookings, currencies, goods, profit margins,
-- opening balances, box sizes. Tables are prefixed tbl_mst_.
-- Functions use "#variable_conflict use_variable": an unqualified name is the parameter; table columns in
-- expressions are qualified by the table's alias.

DROP TABLE IF EXISTS tbl_mst_cargo_custprice_hdr, tbl_mst_cargo_custprice_dtl,
    tbl_mst_customer_price_hdr, tbl_mst_customer_price_dtl,
    tbl_mst_cbm_price_hdr, tbl_mst_cbm_price_dtl,
    tbl_mst_pickup_charge,
    tbl_mst_courier_shp_purprice_hdr, tbl_mst_courier_shp_purprice_dtl,
    tbl_mst_courier_overcharge,
    tbl_mst_cargo_shp_purprice_hdr, tbl_mst_cargo_shp_purprice_dtl, tbl_mst_cargo_wh_shprate_dtl,
    tbl_mst_shipper_weight,
    tbl_mst_travel_destination, tbl_mst_travel_flight, tbl_mst_travel_booking, tbl_mst_travel_booking_dtl,
    tbl_mst_currency, tbl_mst_currency_dtl, tbl_mst_currency_price,
    tbl_mst_goods, tbl_mst_profit_margin,
    tbl_mst_opening_bal_hdr, tbl_mst_opening_bal_dtl,
    tbl_mst_boxsize CASCADE;

DROP FUNCTION IF EXISTS usp_cargocustomerprincelist_hdr_save, usp_cargocustomerprincelist_dtl_save,
    usp_customerpriceheadersave, usp_customerpricedetailsave,
    usp_cbm_pricehdr_mst_hdr_save, usp_crmpricedetailsave,
    usp_pickupchargedelete, usp_pickupchargesave,
    usp_couriershppurpricehdr_save, usp_couriershppurpricedtl_save,
    usp_courierovercharge_save,
    usp_cargoshppurpricehdr_save, usp_cargoshppurpricedtl_save, usp_cargowhshpratedtl_save,
    usp_shipperwt_delete, usp_shipperwt_save,
    travel_destinationmaster_save, travel_flightmaster_save, travel_booking_save, usp_travelbookdetailsave,
    travel_booking_cancellation_save,
    currencymaster_save, usp_currencydtlsave, usp_cprice_del, usp_cpricesave,
    uspgoodssave, uspprofitmargindelete, uspprofitmarginsave,
    usp_openingbal_hdrsave, usp_openingbal_dtlsave, usp_boxsize_save CASCADE;

------------------------------------------------------------------------------------------------------------
-- Tables
------------------------------------------------------------------------------------------------------------
CREATE TABLE tbl_mst_cargo_custprice_hdr (
    quoteid bigserial PRIMARY KEY,
    quoteno bigint, quotedate text, customerid bigint, agentid bigint, shipmode text, remarks text,
    createdby bigint, createddate text, modifiedby bigint, modifieddate text, financialyear text
);
CREATE TABLE tbl_mst_cargo_custprice_dtl (
    quotedtlid bigserial PRIMARY KEY,
    quoteid bigint, boxtypeid text, boxsizeid text, countryid text, sourceid numeric,
    shipperprice numeric, profit numeric, netrate numeric
);
CREATE TABLE tbl_mst_customer_price_hdr (
    quoteid bigserial PRIMARY KEY,
    quoteno bigint, quotedate text, shipperid bigint, customerid bigint, remarks text, financialyear text,
    createdby bigint, createddate text, modifiedby bigint, modifieddate text
);
CREATE TABLE tbl_mst_customer_price_dtl (
    quotedtlid bigserial PRIMARY KEY,
    quoteid bigint, zoneid bigint, countryid bigint, package text, soucing text,
    minweight numeric, maxweight numeric, rate numeric, profit numeric, customerprice numeric, isnetrate text
);
CREATE TABLE tbl_mst_cbm_price_hdr (
    quoteid bigserial PRIMARY KEY,
    quoteno bigint, quotedate text, shipperid bigint, shipmode text, financialyear text,
    createdby bigint, createddate text, modifiedby bigint, modifieddate text
);
CREATE TABLE tbl_mst_cbm_price_dtl (
    quotedtlid bigserial PRIMARY KEY,
    quoteid bigint, countryid bigint, sourceid bigint, cbm numeric, shipperprice numeric, duty numeric,
    profit numeric, isnetrate text, clrrate numeric
);
CREATE TABLE tbl_mst_pickup_charge (
    pickupid bigserial PRIMARY KEY,
    branchid bigint, milesfrom numeric, milesto numeric, noofbox numeric, rate numeric,
    createdby bigint, createddate text, modifiedby bigint, modifieddate text
);
CREATE TABLE tbl_mst_courier_shp_purprice_hdr (
    quoteid bigserial PRIMARY KEY,
    quoteno text, quotedate text, shipperid bigint, package text, sourcing text, remarks text, financialyear text,
    clrtaxper numeric, scntaxper numeric, airtaxper numeric, deltaxper numeric,
    createdby bigint, createddate text, modifiedby bigint, modifieddate text
);
CREATE TABLE tbl_mst_courier_shp_purprice_dtl (
    quotedtlid bigserial PRIMARY KEY,
    quoteid bigint, zoneid bigint, package text, soucing text, minweight numeric, maxweight numeric,
    clrrate numeric, scnrate numeric, airrate numeric, delrate numeric
);
CREATE TABLE tbl_mst_courier_overcharge (
    quoteid bigserial PRIMARY KEY,
    quoteno bigint, quotedate text, agentid bigint,
    overweighttype numeric, overweightmaxwt numeric, overweightaddcharge numeric,
    oversizetype numeric, oversizemaxsize numeric, oversizeaddcharge numeric,
    createdby bigint, createddate text, modifiedby bigint, modifieddate text, financialyear text, active text
);
CREATE TABLE tbl_mst_cargo_shp_purprice_hdr (
    quoteid bigserial PRIMARY KEY,
    quoteno bigint, quotedate text, agentid bigint, shipmode text, remarks text,
    clrtaxper numeric, whtaxper numeric, shiptaxper numeric,
    createdby bigint, createddate text, modifiedby bigint, modifieddate text, financialyear text
);
CREATE TABLE tbl_mst_cargo_shp_purprice_dtl (
    quotedtlid bigserial PRIMARY KEY,
    quoteid bigint, boxtypeid text, boxsizeid text, countryid text, sourceid numeric, clrrate numeric
);
CREATE TABLE tbl_mst_cargo_wh_shprate_dtl (
    whratedtlid bigserial PRIMARY KEY,
    quoteid bigint, whcountryid text, whsourceid text, whcontainerid text, whrate numeric, shiplinerrate numeric
);
CREATE TABLE tbl_mst_shipper_weight (
    shipperwtid bigserial PRIMARY KEY,
    shipperid bigint, package text, minwt numeric, maxwt numeric, netrate text
);
CREATE TABLE tbl_mst_travel_destination (
    locationid bigserial PRIMARY KEY,
    locationcode bigint, locationname text, active bigint, countryid text, financialyear text,
    createdby text, createddate text, modifiedby text, modifieddate text
);
CREATE TABLE tbl_mst_travel_flight (
    flightid bigserial PRIMARY KEY,
    flightcode text, flightno text, airliner text, active bigint, financialyear text,
    createdby text, createddate text, modifiedby text, modifieddate text
);
CREATE TABLE tbl_mst_travel_booking (
    bookingid bigserial PRIMARY KEY,
    bookingno text, bookingdate text, traveltype bigint, sourceid bigint, destinationid bigint, pnrno text,
    dateofjourney text, flightid bigint, class bigint, remarks text, bookedby text, customerid bigint,
    address text, city text, contactno text, paymenttype bigint, paymentmode bigint, airlinefare numeric,
    createdby text, createddate text, modifiedby text, modifieddate text, financialyear text, senderemail text,
    totalamount numeric, bank text, companyid bigint, branchid bigint, agentid bigint,
    retsourceid bigint, retdestinationid bigint, retdate text, returnjourney text, outstadingclose text,
    tbaddress2 text, tbaddress3 text, tbstateid bigint, tbcountryid bigint, tbareacode text, retflightid bigint,
    -- set by Travel_Booking_Cancellation_SAVE
    cancelled bigint, cancellationcharge numeric, refundamount numeric, refunded bigint, cancelreason text
);
CREATE TABLE tbl_mst_travel_booking_dtl (
    bookingdtlid bigserial PRIMARY KEY,
    bookingid bigint, passengername text, pnrno text, idcardproof text, idcardno text,
    airlinefare numeric, tcommision numeric, totalamount numeric, gender text
);
CREATE TABLE tbl_mst_currency (
    currencyid bigserial PRIMARY KEY,
    currencycode text, currency text, symbol text, active bigint,
    createdby text, createddate text, modifiedby text, modifieddate text
);
CREATE TABLE tbl_mst_currency_dtl (
    currencydtlid bigserial PRIMARY KEY,
    currencyid bigint, denomination text
);
CREATE TABLE tbl_mst_currency_price (
    cpriceid bigserial PRIMARY KEY,
    companyid bigint, branchid bigint, currencyid bigint, buyingrate numeric, sellingrate numeric
);
CREATE TABLE tbl_mst_goods (
    goodsid bigserial PRIMARY KEY,
    goodsname text, price numeric, active bigint, hscode text, not_applicable text,
    createdby bigint, createddate text, modifiedby bigint, modifieddate text
);
CREATE TABLE tbl_mst_profit_margin (
    profitmarginid bigserial PRIMARY KEY,
    companyid bigint, branch_id bigint, shipper_id bigint, source_type text, profit_margin numeric
);
CREATE TABLE tbl_mst_opening_bal_hdr (
    openbalid bigserial PRIMARY KEY,
    companyid bigint, branchid bigint, openingdate text, netamt numeric,
    createdby bigint, createdon text, modifiedby bigint, modifiedon text
);
CREATE TABLE tbl_mst_opening_bal_dtl (
    openbal_dtl_id bigserial PRIMARY KEY,
    openbalid bigint, currencyid bigint, qty numeric, rate numeric, total numeric
);
CREATE TABLE tbl_mst_boxsize (
    boxsizeid bigserial PRIMARY KEY,
    boxlength numeric, boxwidth numeric, boxheight numeric, dimension text, boxsize text, boxtypeid numeric,
    active text, createdby bigint, createddate text, modifyby bigint, modifydate text
);

------------------------------------------------------------------------------------------------------------
-- Cargo customer price list (MasterService.CargoCustomerPriceSave)
------------------------------------------------------------------------------------------------------------
-- Caller: MasterService.CargoCustomerPriceSave (MasterService.2.asmx.cs)
CREATE FUNCTION usp_cargocustomerprincelist_hdr_save(
    quoteno bigint DEFAULT NULL, quotedate text DEFAULT NULL, customerid bigint DEFAULT NULL,
    agentid bigint DEFAULT NULL, shipmode text DEFAULT NULL, remarks text DEFAULT NULL,
    createdby bigint DEFAULT NULL, createddate text DEFAULT NULL,
    modifiedby bigint DEFAULT NULL, modifieddate text DEFAULT NULL,
    financialyear text DEFAULT NULL, optype text DEFAULT NULL, INOUT quoteid bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'New' THEN
        INSERT INTO tbl_mst_cargo_custprice_hdr AS t (quoteno, quotedate, customerid, agentid, shipmode, remarks,
            createdby, createddate, financialyear)
        VALUES (quoteno, quotedate, customerid, agentid, shipmode, remarks, createdby, createddate, financialyear)
        RETURNING t.quoteid INTO quoteid;
    ELSIF optype = 'Delete' THEN
        DELETE FROM tbl_mst_cargo_custprice_dtl t WHERE t.quoteid = quoteid;
        DELETE FROM tbl_mst_cargo_custprice_hdr t WHERE t.quoteid = quoteid;
    ELSE
        UPDATE tbl_mst_cargo_custprice_hdr t SET quoteno = quoteno, quotedate = quotedate, customerid = customerid,
            agentid = agentid, shipmode = shipmode, remarks = remarks, modifiedby = modifiedby,
            modifieddate = modifieddate, financialyear = financialyear
        WHERE t.quoteid = quoteid;
    END IF;
END $$;

-- Caller: MasterService.CargoCustomerPriceSave (MasterService.2.asmx.cs). No detail id is sent: a row is
-- known by its quote, box type, box size, country and source.
CREATE FUNCTION usp_cargocustomerprincelist_dtl_save(
    quoteid bigint DEFAULT NULL, boxtypeid text DEFAULT NULL, boxsizeid text DEFAULT NULL,
    countryid text DEFAULT NULL, sourceid numeric DEFAULT NULL, shipperprice numeric DEFAULT NULL,
    profit numeric DEFAULT NULL, netrate numeric DEFAULT NULL, optype text DEFAULT NULL)
RETURNS void LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'Delete' THEN
        DELETE FROM tbl_mst_cargo_custprice_dtl t WHERE t.quoteid = quoteid AND t.boxtypeid = boxtypeid
            AND t.boxsizeid = boxsizeid AND t.countryid = countryid AND t.sourceid = sourceid;
        RETURN;
    END IF;
    IF optype IS DISTINCT FROM 'New' THEN
        UPDATE tbl_mst_cargo_custprice_dtl t SET shipperprice = shipperprice, profit = profit, netrate = netrate
        WHERE t.quoteid = quoteid AND t.boxtypeid = boxtypeid AND t.boxsizeid = boxsizeid
            AND t.countryid = countryid AND t.sourceid = sourceid;
        IF FOUND THEN RETURN; END IF;
    END IF;
    INSERT INTO tbl_mst_cargo_custprice_dtl (quoteid, boxtypeid, boxsizeid, countryid, sourceid, shipperprice, profit, netrate)
    VALUES (quoteid, boxtypeid, boxsizeid, countryid, sourceid, shipperprice, profit, netrate);
END $$;

------------------------------------------------------------------------------------------------------------
-- Customer price (MasterService.CustomerpriceSave)
------------------------------------------------------------------------------------------------------------
-- Caller: MasterService.CustomerpriceSave (MasterService.2.asmx.cs)
CREATE FUNCTION usp_customerpriceheadersave(
    quoteno bigint DEFAULT NULL, quotedate text DEFAULT NULL, shipperid bigint DEFAULT NULL,
    customerid bigint DEFAULT NULL, remarks text DEFAULT NULL, financialyear text DEFAULT NULL,
    createdby bigint DEFAULT NULL, createddate text DEFAULT NULL,
    modifiedby bigint DEFAULT NULL, modifieddate text DEFAULT NULL,
    optype text DEFAULT NULL, INOUT quoteid bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'New' THEN
        INSERT INTO tbl_mst_customer_price_hdr AS t (quoteno, quotedate, shipperid, customerid, remarks, financialyear,
            createdby, createddate)
        VALUES (quoteno, quotedate, shipperid, customerid, remarks, financialyear, createdby, createddate)
        RETURNING t.quoteid INTO quoteid;
    ELSIF optype = 'Delete' THEN
        DELETE FROM tbl_mst_customer_price_dtl t WHERE t.quoteid = quoteid;
        DELETE FROM tbl_mst_customer_price_hdr t WHERE t.quoteid = quoteid;
    ELSE
        UPDATE tbl_mst_customer_price_hdr t SET quoteno = quoteno, quotedate = quotedate, shipperid = shipperid,
            customerid = customerid, remarks = remarks, financialyear = financialyear,
            modifiedby = modifiedby, modifieddate = modifieddate
        WHERE t.quoteid = quoteid;
    END IF;
END $$;

-- Caller: MasterService.CustomerpriceSave (MasterService.2.asmx.cs). QuotedtlId arrives as text; a row
-- that is neither New nor Delete and whose id matches no row (e.g. 0, added during an edit) is inserted.
CREATE FUNCTION usp_customerpricedetailsave(
    quoteid bigint DEFAULT NULL, zoneid bigint DEFAULT NULL, countryid bigint DEFAULT NULL,
    package text DEFAULT NULL, soucing text DEFAULT NULL, minweight numeric DEFAULT NULL,
    maxweight numeric DEFAULT NULL, rate numeric DEFAULT NULL, profit numeric DEFAULT NULL,
    customerprice numeric DEFAULT NULL, quotedtlid text DEFAULT NULL, isnetrate text DEFAULT NULL,
    optype text DEFAULT NULL)
RETURNS void LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'Delete' THEN
        DELETE FROM tbl_mst_customer_price_dtl t WHERE t.quotedtlid = NULLIF(quotedtlid, '')::bigint;
        RETURN;
    END IF;
    IF optype IS DISTINCT FROM 'New' THEN
        UPDATE tbl_mst_customer_price_dtl t SET quoteid = quoteid, zoneid = zoneid, countryid = countryid,
            package = package, soucing = soucing, minweight = minweight, maxweight = maxweight, rate = rate,
            profit = profit, customerprice = customerprice, isnetrate = isnetrate
        WHERE t.quotedtlid = NULLIF(quotedtlid, '')::bigint;
        IF FOUND THEN RETURN; END IF;
    END IF;
    INSERT INTO tbl_mst_customer_price_dtl (quoteid, zoneid, countryid, package, soucing, minweight, maxweight,
        rate, profit, customerprice, isnetrate)
    VALUES (quoteid, zoneid, countryid, package, soucing, minweight, maxweight, rate, profit, customerprice, isnetrate);
END $$;

------------------------------------------------------------------------------------------------------------
-- CBM (CRM) price (MasterService.CRMpriceSave)
------------------------------------------------------------------------------------------------------------
-- Caller: MasterService.CRMpriceSave (MasterService.2.asmx.cs)
CREATE FUNCTION usp_cbm_pricehdr_mst_hdr_save(
    quoteno bigint DEFAULT NULL, quotedate text DEFAULT NULL, shipperid bigint DEFAULT NULL,
    shipmode text DEFAULT NULL, financialyear text DEFAULT NULL,
    createdby bigint DEFAULT NULL, createddate text DEFAULT NULL,
    modifiedby bigint DEFAULT NULL, modifieddate text DEFAULT NULL,
    optype text DEFAULT NULL, INOUT quoteid bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'New' THEN
        INSERT INTO tbl_mst_cbm_price_hdr AS t (quoteno, quotedate, shipperid, shipmode, financialyear,
            createdby, createddate)
        VALUES (quoteno, quotedate, shipperid, shipmode, financialyear, createdby, createddate)
        RETURNING t.quoteid INTO quoteid;
    ELSIF optype = 'Delete' THEN
        DELETE FROM tbl_mst_cbm_price_dtl t WHERE t.quoteid = quoteid;
        DELETE FROM tbl_mst_cbm_price_hdr t WHERE t.quoteid = quoteid;
    ELSE
        UPDATE tbl_mst_cbm_price_hdr t SET quoteno = quoteno, quotedate = quotedate, shipperid = shipperid,
            shipmode = shipmode, financialyear = financialyear, modifiedby = modifiedby, modifieddate = modifieddate
        WHERE t.quoteid = quoteid;
    END IF;
END $$;

-- Caller: MasterService.CRMpriceSave (MasterService.2.asmx.cs). QuotedtlId arrives as text.
CREATE FUNCTION usp_crmpricedetailsave(
    quoteid bigint DEFAULT NULL, countryid bigint DEFAULT NULL, sourceid bigint DEFAULT NULL,
    cbm numeric DEFAULT NULL, shipperprice numeric DEFAULT NULL, duty numeric DEFAULT NULL,
    profit numeric DEFAULT NULL, quotedtlid text DEFAULT NULL, isnetrate text DEFAULT NULL,
    clrrate numeric DEFAULT NULL, optype text DEFAULT NULL)
RETURNS void LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'Delete' THEN
        DELETE FROM tbl_mst_cbm_price_dtl t WHERE t.quotedtlid = NULLIF(quotedtlid, '')::bigint;
        RETURN;
    END IF;
    IF optype IS DISTINCT FROM 'New' THEN
        UPDATE tbl_mst_cbm_price_dtl t SET quoteid = quoteid, countryid = countryid, sourceid = sourceid, cbm = cbm,
            shipperprice = shipperprice, duty = duty, profit = profit, isnetrate = isnetrate, clrrate = clrrate
        WHERE t.quotedtlid = NULLIF(quotedtlid, '')::bigint;
        IF FOUND THEN RETURN; END IF;
    END IF;
    INSERT INTO tbl_mst_cbm_price_dtl (quoteid, countryid, sourceid, cbm, shipperprice, duty, profit, isnetrate, clrrate)
    VALUES (quoteid, countryid, sourceid, cbm, shipperprice, duty, profit, isnetrate, clrrate);
END $$;

------------------------------------------------------------------------------------------------------------
-- Pickup charges (MasterService.PickupChargeSave): the branch's rows are deleted, then the sent rows saved.
------------------------------------------------------------------------------------------------------------
-- Caller: MasterService.PickupChargeSave (MasterService.2.asmx.cs)
CREATE FUNCTION usp_pickupchargedelete(branchid bigint DEFAULT NULL)
RETURNS void LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM tbl_mst_pickup_charge t WHERE t.branchid = branchid;
END $$;

-- Caller: MasterService.PickupChargeSave (MasterService.2.asmx.cs). A row keeps the PickupId it was sent
-- with (the earlier row of that id was removed by usp_pickupchargedelete); 0 takes a new id.
CREATE FUNCTION usp_pickupchargesave(
    branchid bigint DEFAULT NULL, milesfrom numeric DEFAULT NULL, milesto numeric DEFAULT NULL,
    noofbox numeric DEFAULT NULL, rate numeric DEFAULT NULL,
    createdby bigint DEFAULT NULL, createddate text DEFAULT NULL,
    modifiedby bigint DEFAULT NULL, modifieddate text DEFAULT NULL,
    optype text DEFAULT NULL, pickupid bigint DEFAULT NULL)
RETURNS void LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'Delete' THEN
        DELETE FROM tbl_mst_pickup_charge t WHERE t.pickupid = pickupid;
        RETURN;
    END IF;
    INSERT INTO tbl_mst_pickup_charge (pickupid, branchid, milesfrom, milesto, noofbox, rate,
        createdby, createddate, modifiedby, modifieddate)
    VALUES (COALESCE(NULLIF(pickupid, 0), nextval(pg_get_serial_sequence('tbl_mst_pickup_charge', 'pickupid'))),
        branchid, milesfrom, milesto, noofbox, rate, createdby, createddate, modifiedby, modifieddate);
END $$;

------------------------------------------------------------------------------------------------------------
-- Courier shipper purchase price (MasterService.CourierShipperPurchasePrice)
------------------------------------------------------------------------------------------------------------
-- Caller: MasterService.CourierShipperPurchasePrice (MasterService.2.cs)
CREATE FUNCTION usp_couriershppurpricehdr_save(
    quoteno text DEFAULT NULL, quotedate text DEFAULT NULL, shipperid bigint DEFAULT NULL,
    package text DEFAULT NULL, sourcing text DEFAULT NULL, remarks text DEFAULT NULL,
    financialyear text DEFAULT NULL, clrtaxper numeric DEFAULT NULL, scntaxper numeric DEFAULT NULL,
    airtaxper numeric DEFAULT NULL, deltaxper numeric DEFAULT NULL,
    createdby bigint DEFAULT NULL, createddate text DEFAULT NULL,
    modifiedby bigint DEFAULT NULL, modifieddate text DEFAULT NULL,
    optype text DEFAULT NULL, INOUT quoteid bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'New' THEN
        INSERT INTO tbl_mst_courier_shp_purprice_hdr AS t (quoteno, quotedate, shipperid, package, sourcing, remarks,
            financialyear, clrtaxper, scntaxper, airtaxper, deltaxper, createdby, createddate)
        VALUES (quoteno, quotedate, shipperid, package, sourcing, remarks, financialyear,
            clrtaxper, scntaxper, airtaxper, deltaxper, createdby, createddate)
        RETURNING t.quoteid INTO quoteid;
    ELSIF optype = 'Delete' THEN
        DELETE FROM tbl_mst_courier_shp_purprice_dtl t WHERE t.quoteid = quoteid;
        DELETE FROM tbl_mst_courier_shp_purprice_hdr t WHERE t.quoteid = quoteid;
    ELSE
        UPDATE tbl_mst_courier_shp_purprice_hdr t SET quoteno = quoteno, quotedate = quotedate, shipperid = shipperid,
            package = package, sourcing = sourcing, remarks = remarks, financialyear = financialyear,
            clrtaxper = clrtaxper, scntaxper = scntaxper, airtaxper = airtaxper, deltaxper = deltaxper,
            modifiedby = modifiedby, modifieddate = modifieddate
        WHERE t.quoteid = quoteid;
    END IF;
END $$;

-- Caller: MasterService.CourierShipperPurchasePrice (MasterService.2.cs). QuotedtlId arrives as text.
CREATE FUNCTION usp_couriershppurpricedtl_save(
    quoteid bigint DEFAULT NULL, zoneid bigint DEFAULT NULL, package text DEFAULT NULL,
    soucing text DEFAULT NULL, minweight numeric DEFAULT NULL, maxweight numeric DEFAULT NULL,
    clrrate numeric DEFAULT NULL, scnrate numeric DEFAULT NULL, airrate numeric DEFAULT NULL,
    delrate numeric DEFAULT NULL, quotedtlid text DEFAULT NULL, optype text DEFAULT NULL)
RETURNS void LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'Delete' THEN
        DELETE FROM tbl_mst_courier_shp_purprice_dtl t WHERE t.quotedtlid = NULLIF(quotedtlid, '')::bigint;
        RETURN;
    END IF;
    IF optype IS DISTINCT FROM 'New' THEN
        UPDATE tbl_mst_courier_shp_purprice_dtl t SET quoteid = quoteid, zoneid = zoneid, package = package,
            soucing = soucing, minweight = minweight, maxweight = maxweight, clrrate = clrrate,
            scnrate = scnrate, airrate = airrate, delrate = delrate
        WHERE t.quotedtlid = NULLIF(quotedtlid, '')::bigint;
        IF FOUND THEN RETURN; END IF;
    END IF;
    INSERT INTO tbl_mst_courier_shp_purprice_dtl (quoteid, zoneid, package, soucing, minweight, maxweight,
        clrrate, scnrate, airrate, delrate)
    VALUES (quoteid, zoneid, package, soucing, minweight, maxweight, clrrate, scnrate, airrate, delrate);
END $$;

------------------------------------------------------------------------------------------------------------
-- Courier over-charge (MasterService.CourierOverChargeSave)
------------------------------------------------------------------------------------------------------------
-- Caller: MasterService.CourierOverChargeSave (MasterService.2.cs)
CREATE FUNCTION usp_courierovercharge_save(
    quoteno bigint DEFAULT NULL, quotedate text DEFAULT NULL, agentid bigint DEFAULT NULL,
    overweighttype numeric DEFAULT NULL, overweightmaxwt numeric DEFAULT NULL,
    overweightaddcharge numeric DEFAULT NULL, oversizetype numeric DEFAULT NULL,
    oversizemaxsize numeric DEFAULT NULL, oversizeaddcharge numeric DEFAULT NULL,
    createdby bigint DEFAULT NULL, createddate text DEFAULT NULL,
    modifiedby bigint DEFAULT NULL, modifieddate text DEFAULT NULL,
    financialyear text DEFAULT NULL, active text DEFAULT NULL,
    optype text DEFAULT NULL, INOUT quoteid bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'New' THEN
        INSERT INTO tbl_mst_courier_overcharge AS t (quoteno, quotedate, agentid, overweighttype, overweightmaxwt,
            overweightaddcharge, oversizetype, oversizemaxsize, oversizeaddcharge, createdby, createddate,
            financialyear, active)
        VALUES (quoteno, quotedate, agentid, overweighttype, overweightmaxwt, overweightaddcharge, oversizetype,
            oversizemaxsize, oversizeaddcharge, createdby, createddate, financialyear, active)
        RETURNING t.quoteid INTO quoteid;
    ELSIF optype = 'Delete' THEN
        DELETE FROM tbl_mst_courier_overcharge t WHERE t.quoteid = quoteid;
    ELSE
        UPDATE tbl_mst_courier_overcharge t SET quoteno = quoteno, quotedate = quotedate, agentid = agentid,
            overweighttype = overweighttype, overweightmaxwt = overweightmaxwt,
            overweightaddcharge = overweightaddcharge, oversizetype = oversizetype,
            oversizemaxsize = oversizemaxsize, oversizeaddcharge = oversizeaddcharge,
            modifiedby = modifiedby, modifieddate = modifieddate, financialyear = financialyear, active = active
        WHERE t.quoteid = quoteid;
    END IF;
END $$;

------------------------------------------------------------------------------------------------------------
-- Cargo shipper purchase price (MasterService.CargoShipperPurchasePrice)
------------------------------------------------------------------------------------------------------------
-- Caller: MasterService.CargoShipperPurchasePrice (MasterService.2.cs)
CREATE FUNCTION usp_cargoshppurpricehdr_save(
    quoteno bigint DEFAULT NULL, quotedate text DEFAULT NULL, agentid bigint DEFAULT NULL,
    shipmode text DEFAULT NULL, remarks text DEFAULT NULL, clrtaxper numeric DEFAULT NULL,
    whtaxper numeric DEFAULT NULL, shiptaxper numeric DEFAULT NULL,
    createdby bigint DEFAULT NULL, createddate text DEFAULT NULL,
    modifiedby bigint DEFAULT NULL, modifieddate text DEFAULT NULL,
    financialyear text DEFAULT NULL, optype text DEFAULT NULL, INOUT quoteid bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'New' THEN
        INSERT INTO tbl_mst_cargo_shp_purprice_hdr AS t (quoteno, quotedate, agentid, shipmode, remarks,
            clrtaxper, whtaxper, shiptaxper, createdby, createddate, financialyear)
        VALUES (quoteno, quotedate, agentid, shipmode, remarks, clrtaxper, whtaxper, shiptaxper,
            createdby, createddate, financialyear)
        RETURNING t.quoteid INTO quoteid;
    ELSIF optype = 'Delete' THEN
        DELETE FROM tbl_mst_cargo_shp_purprice_dtl t WHERE t.quoteid = quoteid;
        DELETE FROM tbl_mst_cargo_wh_shprate_dtl t WHERE t.quoteid = quoteid;
        DELETE FROM tbl_mst_cargo_shp_purprice_hdr t WHERE t.quoteid = quoteid;
    ELSE
        UPDATE tbl_mst_cargo_shp_purprice_hdr t SET quoteno = quoteno, quotedate = quotedate, agentid = agentid,
            shipmode = shipmode, remarks = remarks, clrtaxper = clrtaxper, whtaxper = whtaxper,
            shiptaxper = shiptaxper, modifiedby = modifiedby, modifieddate = modifieddate,
            financialyear = financialyear
        WHERE t.quoteid = quoteid;
    END IF;
END $$;

-- Caller: MasterService.CargoShipperPurchasePrice (MasterService.2.cs). No detail id is sent: a row is
-- known by its quote, box type, box size, country and source.
CREATE FUNCTION usp_cargoshppurpricedtl_save(
    quoteid bigint DEFAULT NULL, boxtypeid text DEFAULT NULL, boxsizeid text DEFAULT NULL,
    countryid text DEFAULT NULL, sourceid numeric DEFAULT NULL, clrrate numeric DEFAULT NULL,
    optype text DEFAULT NULL)
RETURNS void LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'Delete' THEN
        DELETE FROM tbl_mst_cargo_shp_purprice_dtl t WHERE t.quoteid = quoteid AND t.boxtypeid = boxtypeid
            AND t.boxsizeid = boxsizeid AND t.countryid = countryid AND t.sourceid = sourceid;
        RETURN;
    END IF;
    IF optype IS DISTINCT FROM 'New' THEN
        UPDATE tbl_mst_cargo_shp_purprice_dtl t SET clrrate = clrrate
        WHERE t.quoteid = quoteid AND t.boxtypeid = boxtypeid AND t.boxsizeid = boxsizeid
            AND t.countryid = countryid AND t.sourceid = sourceid;
        IF FOUND THEN RETURN; END IF;
    END IF;
    INSERT INTO tbl_mst_cargo_shp_purprice_dtl (quoteid, boxtypeid, boxsizeid, countryid, sourceid, clrrate)
    VALUES (quoteid, boxtypeid, boxsizeid, countryid, sourceid, clrrate);
END $$;

-- Caller: MasterService.CargoShipperPurchasePrice (MasterService.2.cs). No detail id is sent: a row is
-- known by its quote, warehouse country, source and container.
CREATE FUNCTION usp_cargowhshpratedtl_save(
    quoteid bigint DEFAULT NULL, whcountryid text DEFAULT NULL, whsourceid text DEFAULT NULL,
    whcontainerid text DEFAULT NULL, whrate numeric DEFAULT NULL, shiplinerrate numeric DEFAULT NULL,
    optype text DEFAULT NULL)
RETURNS void LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'Delete' THEN
        DELETE FROM tbl_mst_cargo_wh_shprate_dtl t WHERE t.quoteid = quoteid AND t.whcountryid = whcountryid
            AND t.whsourceid = whsourceid AND t.whcontainerid = whcontainerid;
        RETURN;
    END IF;
    IF optype IS DISTINCT FROM 'New' THEN
        UPDATE tbl_mst_cargo_wh_shprate_dtl t SET whrate = whrate, shiplinerrate = shiplinerrate
        WHERE t.quoteid = quoteid AND t.whcountryid = whcountryid AND t.whsourceid = whsourceid
            AND t.whcontainerid = whcontainerid;
        IF FOUND THEN RETURN; END IF;
    END IF;
    INSERT INTO tbl_mst_cargo_wh_shprate_dtl (quoteid, whcountryid, whsourceid, whcontainerid, whrate, shiplinerrate)
    VALUES (quoteid, whcountryid, whsourceid, whcontainerid, whrate, shiplinerrate);
END $$;

------------------------------------------------------------------------------------------------------------
-- Shipper weights (MasterService.ShipperWeightSave): the shipper's rows of the package are deleted, then
-- the sent rows saved.
------------------------------------------------------------------------------------------------------------
-- Caller: MasterService.ShipperWeightSave (MasterService.2.cs); both values arrive as text.
CREATE FUNCTION usp_shipperwt_delete(shipperid text DEFAULT NULL, package text DEFAULT NULL)
RETURNS void LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM tbl_mst_shipper_weight t
    WHERE t.shipperid = NULLIF(shipperid, '')::bigint AND COALESCE(t.package, '') = COALESCE(package, '');
END $$;

-- Caller: MasterService.ShipperWeightSave (MasterService.2.cs). A row keeps the ShipperwtId it was sent
-- with (the C# answers that id when it is not 0); 0 takes a new id, answered through @ShipperwtId.
CREATE FUNCTION usp_shipperwt_save(
    shipperid bigint DEFAULT NULL, package text DEFAULT NULL, minwt numeric DEFAULT NULL,
    maxwt numeric DEFAULT NULL, netrate text DEFAULT NULL, INOUT shipperwtid bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    INSERT INTO tbl_mst_shipper_weight AS t (shipperwtid, shipperid, package, minwt, maxwt, netrate)
    VALUES (COALESCE(NULLIF(shipperwtid, 0), nextval(pg_get_serial_sequence('tbl_mst_shipper_weight', 'shipperwtid'))),
        shipperid, package, minwt, maxwt, netrate)
    RETURNING t.shipperwtid INTO shipperwtid;
END $$;

------------------------------------------------------------------------------------------------------------
-- Travel masters and bookings (MasterService.3.asmx.cs, MasterService.4.cs)
------------------------------------------------------------------------------------------------------------
-- Caller: MasterService.TravelSourceSaves (MasterService.3.asmx.cs)
CREATE FUNCTION travel_destinationmaster_save(
    locationcode bigint DEFAULT NULL, locationname text DEFAULT NULL, active bigint DEFAULT NULL,
    createdby text DEFAULT NULL, createddate text DEFAULT NULL,
    modifiedby text DEFAULT NULL, modifieddate text DEFAULT NULL,
    financialyear text DEFAULT NULL, countryid text DEFAULT NULL,
    optype text DEFAULT NULL, INOUT locationid bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'New' THEN
        INSERT INTO tbl_mst_travel_destination AS t (locationcode, locationname, active, createdby, createddate,
            financialyear, countryid)
        VALUES (locationcode, locationname, active, createdby, createddate, financialyear, countryid)
        RETURNING t.locationid INTO locationid;
    ELSIF optype = 'Delete' THEN
        DELETE FROM tbl_mst_travel_destination t WHERE t.locationid = locationid;
    ELSE
        UPDATE tbl_mst_travel_destination t SET locationcode = locationcode, locationname = locationname,
            active = active, modifiedby = modifiedby, modifieddate = modifieddate,
            financialyear = financialyear, countryid = countryid
        WHERE t.locationid = locationid;
    END IF;
END $$;

-- Caller: MasterService.TravelFlightMasterSave (MasterService.3.asmx.cs)
CREATE FUNCTION travel_flightmaster_save(
    flightcode text DEFAULT NULL, flightno text DEFAULT NULL, airliner text DEFAULT NULL,
    active bigint DEFAULT NULL, createdby text DEFAULT NULL, createddate text DEFAULT NULL,
    modifiedby text DEFAULT NULL, modifieddate text DEFAULT NULL, financialyear text DEFAULT NULL,
    optype text DEFAULT NULL, INOUT flightid bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'New' THEN
        INSERT INTO tbl_mst_travel_flight AS t (flightcode, flightno, airliner, active, createdby, createddate,
            financialyear)
        VALUES (flightcode, flightno, airliner, active, createdby, createddate, financialyear)
        RETURNING t.flightid INTO flightid;
    ELSIF optype = 'Delete' THEN
        DELETE FROM tbl_mst_travel_flight t WHERE t.flightid = flightid;
    ELSE
        UPDATE tbl_mst_travel_flight t SET flightcode = flightcode, flightno = flightno, airliner = airliner,
            active = active, modifiedby = modifiedby, modifieddate = modifieddate, financialyear = financialyear
        WHERE t.flightid = flightid;
    END IF;
END $$;

-- Caller: MasterService.TravelBookingSave (MasterService.3.asmx.cs)
CREATE FUNCTION travel_booking_save(
    bookingno text DEFAULT NULL, bookingdate text DEFAULT NULL, traveltype bigint DEFAULT NULL,
    sourceid bigint DEFAULT NULL, destinationid bigint DEFAULT NULL, pnrno text DEFAULT NULL,
    dateofjourney text DEFAULT NULL, flightid bigint DEFAULT NULL, class bigint DEFAULT NULL,
    remarks text DEFAULT NULL, bookedby text DEFAULT NULL, customerid bigint DEFAULT NULL,
    address text DEFAULT NULL, city text DEFAULT NULL, contactno text DEFAULT NULL,
    paymenttype bigint DEFAULT NULL, paymentmode bigint DEFAULT NULL, airlinefare numeric DEFAULT NULL,
    createdby text DEFAULT NULL, createddate text DEFAULT NULL,
    modifiedby text DEFAULT NULL, modifieddate text DEFAULT NULL,
    financialyear text DEFAULT NULL, senderemail text DEFAULT NULL, optype text DEFAULT NULL,
    totalamount numeric DEFAULT NULL, bank text DEFAULT NULL, companyid bigint DEFAULT NULL,
    branchid bigint DEFAULT NULL, agentid bigint DEFAULT NULL, retsourceid bigint DEFAULT NULL,
    retdestinationid bigint DEFAULT NULL, retdate text DEFAULT NULL, returnjourney text DEFAULT NULL,
    outstadingclose text DEFAULT NULL, tbaddress2 text DEFAULT NULL, tbaddress3 text DEFAULT NULL,
    tbstateid bigint DEFAULT NULL, tbcountryid bigint DEFAULT NULL, tbareacode text DEFAULT NULL,
    retflightid bigint DEFAULT NULL, INOUT bookingid bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'New' THEN
        INSERT INTO tbl_mst_travel_booking AS t (bookingno, bookingdate, traveltype, sourceid, destinationid, pnrno,
            dateofjourney, flightid, class, remarks, bookedby, customerid, address, city, contactno, paymenttype,
            paymentmode, airlinefare, createdby, createddate, financialyear, senderemail, totalamount, bank,
            companyid, branchid, agentid, retsourceid, retdestinationid, retdate, returnjourney, outstadingclose,
            tbaddress2, tbaddress3, tbstateid, tbcountryid, tbareacode, retflightid)
        VALUES (bookingno, bookingdate, traveltype, sourceid, destinationid, pnrno,
            dateofjourney, flightid, class, remarks, bookedby, customerid, address, city, contactno, paymenttype,
            paymentmode, airlinefare, createdby, createddate, financialyear, senderemail, totalamount, bank,
            companyid, branchid, agentid, retsourceid, retdestinationid, retdate, returnjourney, outstadingclose,
            tbaddress2, tbaddress3, tbstateid, tbcountryid, tbareacode, retflightid)
        RETURNING t.bookingid INTO bookingid;
    ELSIF optype = 'Delete' THEN
        DELETE FROM tbl_mst_travel_booking_dtl t WHERE t.bookingid = bookingid;
        DELETE FROM tbl_mst_travel_booking t WHERE t.bookingid = bookingid;
    ELSE
        UPDATE tbl_mst_travel_booking t SET bookingno = bookingno, bookingdate = bookingdate, traveltype = traveltype,
            sourceid = sourceid, destinationid = destinationid, pnrno = pnrno, dateofjourney = dateofjourney,
            flightid = flightid, class = class, remarks = remarks, bookedby = bookedby, customerid = customerid,
            address = address, city = city, contactno = contactno, paymenttype = paymenttype,
            paymentmode = paymentmode, airlinefare = airlinefare, modifiedby = modifiedby,
            modifieddate = modifieddate, financialyear = financialyear, senderemail = senderemail,
            totalamount = totalamount, bank = bank, companyid = companyid, branchid = branchid, agentid = agentid,
            retsourceid = retsourceid, retdestinationid = retdestinationid, retdate = retdate,
            returnjourney = returnjourney, outstadingclose = outstadingclose, tbaddress2 = tbaddress2,
            tbaddress3 = tbaddress3, tbstateid = tbstateid, tbcountryid = tbcountryid, tbareacode = tbareacode,
            retflightid = retflightid
        WHERE t.bookingid = bookingid;
    END IF;
END $$;

-- Caller: MasterService.TravelBookingSave (MasterService.3.asmx.cs). No detail id is sent: a passenger
-- row is known by its booking and passenger name.
CREATE FUNCTION usp_travelbookdetailsave(
    passengername text DEFAULT NULL, pnrno text DEFAULT NULL, idcardproof text DEFAULT NULL,
    idcardno text DEFAULT NULL, airlinefare numeric DEFAULT NULL, tcommision numeric DEFAULT NULL,
    totalamount numeric DEFAULT NULL, gender text DEFAULT NULL, optype text DEFAULT NULL,
    bookingid bigint DEFAULT NULL)
RETURNS void LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'Delete' THEN
        DELETE FROM tbl_mst_travel_booking_dtl t WHERE t.bookingid = bookingid AND t.passengername = passengername;
        RETURN;
    END IF;
    IF optype IS DISTINCT FROM 'New' THEN
        UPDATE tbl_mst_travel_booking_dtl t SET pnrno = pnrno, idcardproof = idcardproof, idcardno = idcardno,
            airlinefare = airlinefare, tcommision = tcommision, totalamount = totalamount, gender = gender
        WHERE t.bookingid = bookingid AND t.passengername = passengername;
        IF FOUND THEN RETURN; END IF;
    END IF;
    INSERT INTO tbl_mst_travel_booking_dtl (bookingid, passengername, pnrno, idcardproof, idcardno, airlinefare,
        tcommision, totalamount, gender)
    VALUES (bookingid, passengername, pnrno, idcardproof, idcardno, airlinefare, tcommision, totalamount, gender);
END $$;

-- Caller: MasterService.TravelBookingSaves (MasterService.4.cs): records the cancellation, its charge and
-- refund on the booking @BookingID (input only; the C# answers the id it sent).
CREATE FUNCTION travel_booking_cancellation_save(
    bookingno text DEFAULT NULL, bookingdate text DEFAULT NULL, pnrno text DEFAULT NULL,
    dateofjourney text DEFAULT NULL, customername text DEFAULT NULL,
    modifiedby text DEFAULT NULL, modifieddate text DEFAULT NULL, totalamount numeric DEFAULT NULL,
    cancelled bigint DEFAULT NULL, cancelllationchrge numeric DEFAULT NULL, refundamount numeric DEFAULT NULL,
    refunded bigint DEFAULT NULL, cancelreason text DEFAULT NULL, bookingid bigint DEFAULT NULL)
RETURNS void LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    UPDATE tbl_mst_travel_booking t SET cancelled = cancelled, cancellationcharge = cancelllationchrge,
        refundamount = refundamount, refunded = refunded, cancelreason = cancelreason,
        modifiedby = modifiedby, modifieddate = modifieddate
    WHERE t.bookingid = bookingid;
END $$;

------------------------------------------------------------------------------------------------------------
-- Currencies and their prices (MasterService.4.cs)
------------------------------------------------------------------------------------------------------------
-- Caller: MasterService.CurrencyMasterSave (MasterService.4.cs)
CREATE FUNCTION currencymaster_save(
    currencycode text DEFAULT NULL, currency text DEFAULT NULL, symbol text DEFAULT NULL,
    active bigint DEFAULT NULL, createdby text DEFAULT NULL, createddate text DEFAULT NULL,
    modifiedby text DEFAULT NULL, modifieddate text DEFAULT NULL,
    optype text DEFAULT NULL, INOUT currencyid bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'New' THEN
        INSERT INTO tbl_mst_currency AS t (currencycode, currency, symbol, active, createdby, createddate)
        VALUES (currencycode, currency, symbol, active, createdby, createddate)
        RETURNING t.currencyid INTO currencyid;
    ELSIF optype = 'Delete' THEN
        DELETE FROM tbl_mst_currency_dtl t WHERE t.currencyid = currencyid;
        DELETE FROM tbl_mst_currency t WHERE t.currencyid = currencyid;
    ELSE
        UPDATE tbl_mst_currency t SET currencycode = currencycode, currency = currency, symbol = symbol,
            active = active, modifiedby = modifiedby, modifieddate = modifieddate
        WHERE t.currencyid = currencyid;
    END IF;
END $$;

-- Caller: MasterService.CurrencyMasterSave (MasterService.4.cs): a currency's denominations, known by
-- currency and denomination.
CREATE FUNCTION usp_currencydtlsave(
    currencyid bigint DEFAULT NULL, denomination text DEFAULT NULL, optype text DEFAULT NULL)
RETURNS void LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'Delete' THEN
        DELETE FROM tbl_mst_currency_dtl t WHERE t.currencyid = currencyid AND t.denomination = denomination;
    ELSIF NOT EXISTS (SELECT 1 FROM tbl_mst_currency_dtl t
                      WHERE t.currencyid = currencyid AND t.denomination = denomination) THEN
        INSERT INTO tbl_mst_currency_dtl (currencyid, denomination) VALUES (currencyid, denomination);
    END IF;
END $$;

-- Caller: MasterService.CurrencyPriceSave (MasterService.4.cs): the branch's prices are deleted, then
-- the sent rows saved.
CREATE FUNCTION usp_cprice_del(branchid bigint DEFAULT NULL)
RETURNS void LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM tbl_mst_currency_price t WHERE t.branchid = branchid;
END $$;

-- Caller: MasterService.CurrencyPriceSave (MasterService.4.cs). A row keeps the CPriceId it was sent with;
-- 0 takes a new id.
CREATE FUNCTION usp_cpricesave(
    cpriceid bigint DEFAULT NULL, companyid bigint DEFAULT NULL, branchid bigint DEFAULT NULL,
    currencyid bigint DEFAULT NULL, buyingrate numeric DEFAULT NULL, sellingrate numeric DEFAULT NULL)
RETURNS void LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    INSERT INTO tbl_mst_currency_price (cpriceid, companyid, branchid, currencyid, buyingrate, sellingrate)
    VALUES (COALESCE(NULLIF(cpriceid, 0), nextval(pg_get_serial_sequence('tbl_mst_currency_price', 'cpriceid'))),
        companyid, branchid, currencyid, buyingrate, sellingrate);
END $$;

------------------------------------------------------------------------------------------------------------
-- Goods (MasterService.GoodsSave)
------------------------------------------------------------------------------------------------------------
-- Caller: MasterService.GoodsSave (MasterService.4.cs)
CREATE FUNCTION uspgoodssave(
    goodsname text DEFAULT NULL, price numeric DEFAULT NULL, active bigint DEFAULT NULL,
    createdby bigint DEFAULT NULL, createddate text DEFAULT NULL,
    modifiedby bigint DEFAULT NULL, modifieddate text DEFAULT NULL,
    hscode text DEFAULT NULL, optype text DEFAULT NULL, not_applicable text DEFAULT NULL,
    INOUT goodsid bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'New' THEN
        INSERT INTO tbl_mst_goods AS t (goodsname, price, active, createdby, createddate, hscode, not_applicable)
        VALUES (goodsname, price, active, createdby, createddate, hscode, not_applicable)
        RETURNING t.goodsid INTO goodsid;
    ELSIF optype = 'Delete' THEN
        DELETE FROM tbl_mst_goods t WHERE t.goodsid = goodsid;
    ELSE
        UPDATE tbl_mst_goods t SET goodsname = goodsname, price = price, active = active, modifiedby = modifiedby,
            modifieddate = modifieddate, hscode = hscode, not_applicable = not_applicable
        WHERE t.goodsid = goodsid;
    END IF;
END $$;

------------------------------------------------------------------------------------------------------------
-- Profit margins (MasterService.ProfitMarginSave): the branch's rows are deleted, then the sent rows saved.
------------------------------------------------------------------------------------------------------------
-- Caller: MasterService.ProfitMarginSave (MasterService.4.cs)
CREATE FUNCTION uspprofitmargindelete(branch_id bigint DEFAULT NULL)
RETURNS void LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM tbl_mst_profit_margin t WHERE t.branch_id = branch_id;
END $$;

-- Caller: MasterService.ProfitMarginSave (MasterService.4.cs)
CREATE FUNCTION uspprofitmarginsave(
    companyid bigint DEFAULT NULL, branch_id bigint DEFAULT NULL, shipper_id bigint DEFAULT NULL,
    source_type text DEFAULT NULL, profit_margin numeric DEFAULT NULL)
RETURNS void LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    INSERT INTO tbl_mst_profit_margin (companyid, branch_id, shipper_id, source_type, profit_margin)
    VALUES (companyid, branch_id, shipper_id, source_type, profit_margin);
END $$;

------------------------------------------------------------------------------------------------------------
-- Opening balances by currency (MasterService.OpeningBalance_Curr)
------------------------------------------------------------------------------------------------------------
-- Caller: MasterService.OpeningBalance_Curr (MasterService.4.cs)
CREATE FUNCTION usp_openingbal_hdrsave(
    companyid bigint DEFAULT NULL, branchid bigint DEFAULT NULL, openingdate text DEFAULT NULL,
    netamt numeric DEFAULT NULL, createdby bigint DEFAULT NULL, createdon text DEFAULT NULL,
    modifiedby bigint DEFAULT NULL, modifiedon text DEFAULT NULL, optype text DEFAULT NULL,
    INOUT openbalid bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'New' THEN
        INSERT INTO tbl_mst_opening_bal_hdr AS t (companyid, branchid, openingdate, netamt, createdby, createdon,
            modifiedby, modifiedon)
        VALUES (companyid, branchid, openingdate, netamt, createdby, createdon, modifiedby, modifiedon)
        RETURNING t.openbalid INTO openbalid;
    ELSIF optype = 'Delete' THEN
        DELETE FROM tbl_mst_opening_bal_dtl t WHERE t.openbalid = openbalid;
        DELETE FROM tbl_mst_opening_bal_hdr t WHERE t.openbalid = openbalid;
    ELSE
        UPDATE tbl_mst_opening_bal_hdr t SET companyid = companyid, branchid = branchid, openingdate = openingdate,
            netamt = netamt, modifiedby = modifiedby, modifiedon = modifiedon
        WHERE t.openbalid = openbalid;
    END IF;
END $$;

-- Caller: MasterService.OpeningBalance_Curr (MasterService.4.cs)
CREATE FUNCTION usp_openingbal_dtlsave(
    openbal_dtl_id bigint DEFAULT NULL, openbalid bigint DEFAULT NULL, currencyid bigint DEFAULT NULL,
    qty numeric DEFAULT NULL, rate numeric DEFAULT NULL, total numeric DEFAULT NULL, optype text DEFAULT NULL)
RETURNS void LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'Delete' THEN
        DELETE FROM tbl_mst_opening_bal_dtl t WHERE t.openbal_dtl_id = openbal_dtl_id;
        RETURN;
    END IF;
    IF optype IS DISTINCT FROM 'New' THEN
        UPDATE tbl_mst_opening_bal_dtl t SET openbalid = openbalid, currencyid = currencyid, qty = qty, rate = rate,
            total = total
        WHERE t.openbal_dtl_id = openbal_dtl_id;
        IF FOUND THEN RETURN; END IF;
    END IF;
    INSERT INTO tbl_mst_opening_bal_dtl (openbalid, currencyid, qty, rate, total)
    VALUES (openbalid, currencyid, qty, rate, total);
END $$;

------------------------------------------------------------------------------------------------------------
-- Box sizes (MasterService.BoxSizeSave)
------------------------------------------------------------------------------------------------------------
-- Caller: MasterService.BoxSizeSave (MasterService.4.cs)
CREATE FUNCTION usp_boxsize_save(
    boxlength numeric DEFAULT NULL, boxwidth numeric DEFAULT NULL, boxheight numeric DEFAULT NULL,
    dimension text DEFAULT NULL, boxsize text DEFAULT NULL, boxtypeid numeric DEFAULT NULL,
    active text DEFAULT NULL, createdby bigint DEFAULT NULL, createddate text DEFAULT NULL,
    modifyby bigint DEFAULT NULL, modifydate text DEFAULT NULL, optype text DEFAULT NULL,
    INOUT boxsizeid bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'New' THEN
        INSERT INTO tbl_mst_boxsize AS t (boxlength, boxwidth, boxheight, dimension, boxsize, boxtypeid, active,
            createdby, createddate)
        VALUES (boxlength, boxwidth, boxheight, dimension, boxsize, boxtypeid, active, createdby, createddate)
        RETURNING t.boxsizeid INTO boxsizeid;
    ELSIF optype = 'Delete' THEN
        DELETE FROM tbl_mst_boxsize t WHERE t.boxsizeid = boxsizeid;
    ELSE
        UPDATE tbl_mst_boxsize t SET boxlength = boxlength, boxwidth = boxwidth, boxheight = boxheight,
            dimension = dimension, boxsize = boxsize, boxtypeid = boxtypeid, active = active,
            modifyby = modifyby, modifydate = modifydate
        WHERE t.boxsizeid = boxsizeid;
    END IF;
END $$;

-- Group F: Transactions, part 1 (TransactionService: courier booking orders, debit/credit notes, sales bills,
-- bill receipts, account groups, cargo delivery bills, contra, denominations, cargo quotations, bill payments,
-- currency transfers, cargo custom invoices, cargo sales bills, purchase bills).
-- Save procedures: OpType New inserts and answers the new id through the INOUT id, Delete deletes, anything else
-- updates by id. Values the C# sends as strings (dates included) are text.

DROP FUNCTION IF EXISTS usp_bookingorder_save CASCADE;
DROP FUNCTION IF EXISTS usp_courierbookingordersave CASCADE;
DROP FUNCTION IF EXISTS usp_bookingtracking CASCADE;
DROP FUNCTION IF EXISTS usp_courierbookinggoodssave CASCADE;
DROP FUNCTION IF EXISTS usp_courier_bnumberupdate CASCADE;
DROP FUNCTION IF EXISTS usp_debitnote_save CASCADE;
DROP FUNCTION IF EXISTS usp_creditnote_save CASCADE;
DROP FUNCTION IF EXISTS usp_salesbillhdrsave CASCADE;
DROP FUNCTION IF EXISTS usp_salesbilldtlsave CASCADE;
DROP FUNCTION IF EXISTS usp_billreceipthdrsave CASCADE;
DROP FUNCTION IF EXISTS usp_billreceiptdtlsave CASCADE;
DROP FUNCTION IF EXISTS usp_accgroup_save CASCADE;
DROP FUNCTION IF EXISTS usp_cargodeliverybill_hdrsave CASCADE;
DROP FUNCTION IF EXISTS usp_contrahdrsave CASCADE;
DROP FUNCTION IF EXISTS usp_contradtlsave CASCADE;
DROP FUNCTION IF EXISTS usp_currencydenominationhdrsave CASCADE;
DROP FUNCTION IF EXISTS usp_currencydenomination_dtl_save CASCADE;
DROP FUNCTION IF EXISTS usp_cargoquotationheadersave CASCADE;
DROP FUNCTION IF EXISTS usp_cargoquotationdetailsave CASCADE;
DROP FUNCTION IF EXISTS usp_billpaymenthdrsave CASCADE;
DROP FUNCTION IF EXISTS usp_billpaymentdtlsave CASCADE;
DROP FUNCTION IF EXISTS usp_creditnotehdrsave CASCADE;
DROP FUNCTION IF EXISTS usp_creditdtlsave CASCADE;
DROP FUNCTION IF EXISTS uspcurrencytransferhdrsave CASCADE;
DROP FUNCTION IF EXISTS uspcurrencytransferdtlsave CASCADE;
DROP FUNCTION IF EXISTS usp_cargo_custominvoice_hdr_save CASCADE;
DROP FUNCTION IF EXISTS usp_cargo_custominvoice_shipdtl_save CASCADE;
DROP FUNCTION IF EXISTS usp_cargo_custominvoice_dtl_save CASCADE;
DROP FUNCTION IF EXISTS usp_cargo_custominvoice_dtlcarton_save CASCADE;
DROP FUNCTION IF EXISTS usp_cargosalesbillhdrsave CASCADE;
DROP FUNCTION IF EXISTS usp_cargosalesbilldtlsave CASCADE;
DROP FUNCTION IF EXISTS usp_debitnotehdrsave CASCADE;
DROP FUNCTION IF EXISTS usp_debitdtlsave CASCADE;
DROP FUNCTION IF EXISTS usp_purchasebillhdrsave CASCADE;
DROP FUNCTION IF EXISTS usp_purchasebilldtlsave CASCADE;
DROP TABLE IF EXISTS tbl_courier_booking_hdr CASCADE;
DROP TABLE IF EXISTS tbl_courier_booking_dtl CASCADE;
DROP TABLE IF EXISTS tbl_courier_booking_tracking CASCADE;
DROP TABLE IF EXISTS tbl_courier_booking_goods CASCADE;
DROP TABLE IF EXISTS tbl_debitnote CASCADE;
DROP TABLE IF EXISTS tbl_creditnote CASCADE;
DROP TABLE IF EXISTS tbl_sales_bill_hdr CASCADE;
DROP TABLE IF EXISTS tbl_sales_bill_dtl CASCADE;
DROP TABLE IF EXISTS tbl_bill_receipt_hdr CASCADE;
DROP TABLE IF EXISTS tbl_bill_receipt_dtl CASCADE;
DROP TABLE IF EXISTS tbl_acc_group CASCADE;
DROP TABLE IF EXISTS tbl_cargo_delivery_bill CASCADE;
DROP TABLE IF EXISTS tbl_contra_hdr CASCADE;
DROP TABLE IF EXISTS tbl_contra_dtl CASCADE;
DROP TABLE IF EXISTS tbl_currency_denomination_hdr CASCADE;
DROP TABLE IF EXISTS tbl_currency_denomination_dtl CASCADE;
DROP TABLE IF EXISTS tbl_cargo_quotation_hdr CASCADE;
DROP TABLE IF EXISTS tbl_cargo_quotation_dtl CASCADE;
DROP TABLE IF EXISTS tbl_bill_payment_hdr CASCADE;
DROP TABLE IF EXISTS tbl_bill_payment_dtl CASCADE;
DROP TABLE IF EXISTS tbl_credit_note_hdr CASCADE;
DROP TABLE IF EXISTS tbl_credit_note_dtl CASCADE;
DROP TABLE IF EXISTS tbl_currency_transfer_hdr CASCADE;
DROP TABLE IF EXISTS tbl_currency_transfer_dtl CASCADE;
DROP TABLE IF EXISTS tbl_cargo_custom_invoice_hdr CASCADE;
DROP TABLE IF EXISTS tbl_cargo_custom_invoice_ship CASCADE;
DROP TABLE IF EXISTS tbl_cargo_custom_invoice_dtl CASCADE;
DROP TABLE IF EXISTS tbl_cargo_custom_invoice_carton CASCADE;
DROP TABLE IF EXISTS tbl_cargo_sales_bill_hdr CASCADE;
DROP TABLE IF EXISTS tbl_cargo_sales_bill_dtl CASCADE;
DROP TABLE IF EXISTS tbl_debit_note_hdr CASCADE;
DROP TABLE IF EXISTS tbl_debit_note_dtl CASCADE;
DROP TABLE IF EXISTS tbl_purchase_bill_hdr CASCADE;
DROP TABLE IF EXISTS tbl_purchase_bill_dtl CASCADE;

-- ===== BookingOrderSave =====

CREATE TABLE tbl_courier_booking_hdr (
    bookorderid bigserial PRIMARY KEY,
    bookorderno bigint,
    bookdate text,
    companyid bigint,
    branchid bigint,
    customerid bigint,
    awbno text,
    awbdate text,
    changedawbno text,
    changedawbdate text,
    shipperlinerid bigint,
    zoneid bigint,
    countryid bigint,
    doctype text,
    shipmode text,
    acweight double precision,
    acamount double precision,
    billweight double precision,
    billamount double precision,
    baseamount double precision,
    paymode text,
    approved text,
    approveddate text,
    approvedby bigint,
    mawbno text,
    mawbdate text,
    cuscntrycode text,
    concntrycode text,
    altersenderno text,
    alterreceno text,
    consigneename text,
    address text,
    add2 text,
    contactno text,
    city text,
    sendername text,
    senderadd1 text,
    senderadd2 text,
    senderadd3 text,
    sendercountry text,
    sendercountryid bigint,
    receiveradd3 text,
    receivercountry text,
    receivercountryid bigint,
    sendercontactno text,
    sendercity text,
    extracharges double precision,
    profitmargin double precision,
    noofpkg double precision,
    source text,
    finnancialyear text,
    senderemail text,
    receiveremail text,
    receiverpincode text,
    senderpincode text,
    createdby bigint,
    createdon text,
    modifyby bigint,
    modifyon text,
    idcardtype integer,
    idcardno text,
    expirydate text,
    valid text,
    recieverstateid bigint,
    senderstateid bigint,
    salesexcutiveid bigint,
    dimension_in text,
    postalcode text,
    pickupreqd text,
    pickupbranchid bigint,
    pickupaddress text,
    pickupdate text,
    pickuptime text,
    pickupmiles double precision,
    pickupcharges double precision,
    prebookorderid bigint,
    online_courier_id bigint,
    idcardtypebackimage integer,
    idcardnobackimage text,
    overweightamt double precision,
    oversizeamt double precision,
    bnumber bigint
);

-- TransactionService.BookingOrderSave
CREATE OR REPLACE FUNCTION usp_bookingorder_save(
    bookorderno bigint DEFAULT NULL,
    bookdate text DEFAULT NULL,
    companyid bigint DEFAULT NULL,
    branchid bigint DEFAULT NULL,
    customerid bigint DEFAULT NULL,
    awbno text DEFAULT NULL,
    awbdate text DEFAULT NULL,
    changedawbno text DEFAULT NULL,
    changedawbdate text DEFAULT NULL,
    shipperlinerid bigint DEFAULT NULL,
    zoneid bigint DEFAULT NULL,
    countryid bigint DEFAULT NULL,
    doctype text DEFAULT NULL,
    shipmode text DEFAULT NULL,
    acweight double precision DEFAULT NULL,
    acamount double precision DEFAULT NULL,
    billweight double precision DEFAULT NULL,
    billamount double precision DEFAULT NULL,
    baseamount double precision DEFAULT NULL,
    paymode text DEFAULT NULL,
    approved text DEFAULT NULL,
    approveddate text DEFAULT NULL,
    approvedby bigint DEFAULT NULL,
    mawbno text DEFAULT NULL,
    mawbdate text DEFAULT NULL,
    cuscntrycode text DEFAULT NULL,
    concntrycode text DEFAULT NULL,
    altersenderno text DEFAULT NULL,
    alterreceno text DEFAULT NULL,
    consigneename text DEFAULT NULL,
    address text DEFAULT NULL,
    add2 text DEFAULT NULL,
    contactno text DEFAULT NULL,
    city text DEFAULT NULL,
    sendername text DEFAULT NULL,
    senderadd1 text DEFAULT NULL,
    senderadd2 text DEFAULT NULL,
    senderadd3 text DEFAULT NULL,
    sendercountry text DEFAULT NULL,
    sendercountryid bigint DEFAULT NULL,
    receiveradd3 text DEFAULT NULL,
    receivercountry text DEFAULT NULL,
    receivercountryid bigint DEFAULT NULL,
    sendercontactno text DEFAULT NULL,
    sendercity text DEFAULT NULL,
    extracharges double precision DEFAULT NULL,
    profitmargin double precision DEFAULT NULL,
    noofpkg double precision DEFAULT NULL,
    source text DEFAULT NULL,
    finnancialyear text DEFAULT NULL,
    senderemail text DEFAULT NULL,
    receiveremail text DEFAULT NULL,
    receiverpincode text DEFAULT NULL,
    senderpincode text DEFAULT NULL,
    createdby bigint DEFAULT NULL,
    createdon text DEFAULT NULL,
    modifyby bigint DEFAULT NULL,
    modifyon text DEFAULT NULL,
    idcardtype integer DEFAULT NULL,
    idcardno text DEFAULT NULL,
    expirydate text DEFAULT NULL,
    valid text DEFAULT NULL,
    recieverstateid bigint DEFAULT NULL,
    senderstateid bigint DEFAULT NULL,
    optype text DEFAULT NULL,
    salesexcutiveid bigint DEFAULT NULL,
    dimension_in text DEFAULT NULL,
    postalcode text DEFAULT NULL,
    pickupreqd text DEFAULT NULL,
    pickupbranchid bigint DEFAULT NULL,
    pickupaddress text DEFAULT NULL,
    pickupdate text DEFAULT NULL,
    pickuptime text DEFAULT NULL,
    pickupmiles double precision DEFAULT NULL,
    pickupcharges double precision DEFAULT NULL,
    prebookorderid bigint DEFAULT NULL,
    online_courier_id bigint DEFAULT NULL,
    idcardtypebackimage integer DEFAULT NULL,
    idcardnobackimage text DEFAULT NULL,
    overweightamt double precision DEFAULT NULL,
    oversizeamt double precision DEFAULT NULL,
    INOUT bookorderid integer DEFAULT NULL
)
RETURNS integer LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'New' THEN
        INSERT INTO tbl_courier_booking_hdr (bookorderno, bookdate, companyid, branchid, customerid, awbno, awbdate, changedawbno, changedawbdate, shipperlinerid, zoneid, countryid, doctype, shipmode, acweight, acamount, billweight, billamount, baseamount, paymode, approved, approveddate, approvedby, mawbno, mawbdate, cuscntrycode, concntrycode, altersenderno, alterreceno, consigneename, address, add2, contactno, city, sendername, senderadd1, senderadd2, senderadd3, sendercountry, sendercountryid, receiveradd3, receivercountry, receivercountryid, sendercontactno, sendercity, extracharges, profitmargin, noofpkg, source, finnancialyear, senderemail, receiveremail, receiverpincode, senderpincode, createdby, createdon, modifyby, modifyon, idcardtype, idcardno, expirydate, valid, recieverstateid, senderstateid, salesexcutiveid, dimension_in, postalcode, pickupreqd, pickupbranchid, pickupaddress, pickupdate, pickuptime, pickupmiles, pickupcharges, prebookorderid, online_courier_id, idcardtypebackimage, idcardnobackimage, overweightamt, oversizeamt)
        VALUES (bookorderno, bookdate, companyid, branchid, customerid, awbno, awbdate, changedawbno, changedawbdate, shipperlinerid, zoneid, countryid, doctype, shipmode, acweight, acamount, billweight, billamount, baseamount, paymode, approved, approveddate, approvedby, mawbno, mawbdate, cuscntrycode, concntrycode, altersenderno, alterreceno, consigneename, address, add2, contactno, city, sendername, senderadd1, senderadd2, senderadd3, sendercountry, sendercountryid, receiveradd3, receivercountry, receivercountryid, sendercontactno, sendercity, extracharges, profitmargin, noofpkg, source, finnancialyear, senderemail, receiveremail, receiverpincode, senderpincode, createdby, createdon, modifyby, modifyon, idcardtype, idcardno, expirydate, valid, recieverstateid, senderstateid, salesexcutiveid, dimension_in, postalcode, pickupreqd, pickupbranchid, pickupaddress, pickupdate, pickuptime, pickupmiles, pickupcharges, prebookorderid, online_courier_id, idcardtypebackimage, idcardnobackimage, overweightamt, oversizeamt)
        RETURNING tbl_courier_booking_hdr.bookorderid INTO bookorderid;
    ELSIF optype = 'Delete' THEN
        DELETE FROM tbl_courier_booking_tracking k WHERE k.bookorderid = bookorderid;
        DELETE FROM tbl_courier_booking_goods g WHERE g.bookorderid = bookorderid;
        DELETE FROM tbl_courier_booking_dtl d WHERE d.bookorderid = bookorderid;
        DELETE FROM tbl_courier_booking_hdr t WHERE t.bookorderid = bookorderid;
    ELSE
        UPDATE tbl_courier_booking_hdr SET
            bookorderno = bookorderno,
            bookdate = bookdate,
            companyid = companyid,
            branchid = branchid,
            customerid = customerid,
            awbno = awbno,
            awbdate = awbdate,
            changedawbno = changedawbno,
            changedawbdate = changedawbdate,
            shipperlinerid = shipperlinerid,
            zoneid = zoneid,
            countryid = countryid,
            doctype = doctype,
            shipmode = shipmode,
            acweight = acweight,
            acamount = acamount,
            billweight = billweight,
            billamount = billamount,
            baseamount = baseamount,
            paymode = paymode,
            approved = approved,
            approveddate = approveddate,
            approvedby = approvedby,
            mawbno = mawbno,
            mawbdate = mawbdate,
            cuscntrycode = cuscntrycode,
            concntrycode = concntrycode,
            altersenderno = altersenderno,
            alterreceno = alterreceno,
            consigneename = consigneename,
            address = address,
            add2 = add2,
            contactno = contactno,
            city = city,
            sendername = sendername,
            senderadd1 = senderadd1,
            senderadd2 = senderadd2,
            senderadd3 = senderadd3,
            sendercountry = sendercountry,
            sendercountryid = sendercountryid,
            receiveradd3 = receiveradd3,
            receivercountry = receivercountry,
            receivercountryid = receivercountryid,
            sendercontactno = sendercontactno,
            sendercity = sendercity,
            extracharges = extracharges,
            profitmargin = profitmargin,
            noofpkg = noofpkg,
            source = source,
            finnancialyear = finnancialyear,
            senderemail = senderemail,
            receiveremail = receiveremail,
            receiverpincode = receiverpincode,
            senderpincode = senderpincode,
            modifyby = modifyby,
            modifyon = modifyon,
            idcardtype = idcardtype,
            idcardno = idcardno,
            expirydate = expirydate,
            valid = valid,
            recieverstateid = recieverstateid,
            senderstateid = senderstateid,
            salesexcutiveid = salesexcutiveid,
            dimension_in = dimension_in,
            postalcode = postalcode,
            pickupreqd = pickupreqd,
            pickupbranchid = pickupbranchid,
            pickupaddress = pickupaddress,
            pickupdate = pickupdate,
            pickuptime = pickuptime,
            pickupmiles = pickupmiles,
            pickupcharges = pickupcharges,
            prebookorderid = prebookorderid,
            online_courier_id = online_courier_id,
            idcardtypebackimage = idcardtypebackimage,
            idcardnobackimage = idcardnobackimage,
            overweightamt = overweightamt,
            oversizeamt = oversizeamt
        WHERE tbl_courier_booking_hdr.bookorderid = bookorderid;
        DELETE FROM tbl_courier_booking_goods g WHERE g.bookorderid = bookorderid;
    END IF;
END $$;

CREATE TABLE tbl_courier_booking_dtl (
    bookdtl bigserial PRIMARY KEY,
    bookorderid integer,
    boxes text,
    qtyinpcs double precision,
    cartonl double precision,
    cartonw double precision,
    cartonh double precision,
    cubic double precision,
    grwt double precision,
    particulars text,
    slno integer,
    noofitems integer,
    ismanifested text,
    online_courier_dtl_id text,
    bagdtlid text
);

-- TransactionService.BookingOrderSave (booking details; answers @BookDtl)
CREATE OR REPLACE FUNCTION usp_courierbookingordersave(
    bookorderid integer DEFAULT NULL,
    boxes text DEFAULT NULL,
    qtyinpcs double precision DEFAULT NULL,
    cartonl double precision DEFAULT NULL,
    cartonw double precision DEFAULT NULL,
    cartonh double precision DEFAULT NULL,
    cubic double precision DEFAULT NULL,
    grwt double precision DEFAULT NULL,
    particulars text DEFAULT NULL,
    slno integer DEFAULT NULL,
    noofitems integer DEFAULT NULL,
    optype text DEFAULT NULL,
    ismanifested text DEFAULT NULL,
    online_courier_dtl_id text DEFAULT NULL,
    bagdtlid text DEFAULT NULL,
    INOUT bookdtl integer DEFAULT NULL
)
RETURNS integer LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'New' THEN
        INSERT INTO tbl_courier_booking_dtl (bookorderid, boxes, qtyinpcs, cartonl, cartonw, cartonh, cubic, grwt, particulars, slno, noofitems, ismanifested, online_courier_dtl_id, bagdtlid)
        VALUES (bookorderid, boxes, qtyinpcs, cartonl, cartonw, cartonh, cubic, grwt, particulars, slno, noofitems, ismanifested, online_courier_dtl_id, bagdtlid)
        RETURNING tbl_courier_booking_dtl.bookdtl INTO bookdtl;
    ELSIF optype = 'Delete' THEN
        DELETE FROM tbl_courier_booking_dtl t WHERE t.bookdtl = bookdtl;
    ELSE
        UPDATE tbl_courier_booking_dtl SET
            bookorderid = bookorderid,
            boxes = boxes,
            qtyinpcs = qtyinpcs,
            cartonl = cartonl,
            cartonw = cartonw,
            cartonh = cartonh,
            cubic = cubic,
            grwt = grwt,
            particulars = particulars,
            slno = slno,
            noofitems = noofitems,
            ismanifested = ismanifested,
            online_courier_dtl_id = online_courier_dtl_id,
            bagdtlid = bagdtlid
        WHERE tbl_courier_booking_dtl.bookdtl = bookdtl;
    END IF;
END $$;

CREATE TABLE tbl_courier_booking_tracking (
    booktrackid bigserial PRIMARY KEY,
    booktrackdate text,
    booktracktime time,
    bookorderid bigint,
    booking_dtl_id bigint,
    updatedon text,
    updatedby bigint
);

-- TransactionService.BookingOrderSave (tracking row of each booking detail, keyed by the detail)
CREATE OR REPLACE FUNCTION usp_bookingtracking(
    booktrackdate text DEFAULT NULL,
    booktracktime time DEFAULT NULL,
    bookorderid integer DEFAULT NULL,
    booking_dtl_id integer DEFAULT NULL,
    updatedon text DEFAULT NULL,
    updatedby bigint DEFAULT NULL,
    optype text DEFAULT NULL
)
RETURNS void LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'New' THEN
        INSERT INTO tbl_courier_booking_tracking (booktrackdate, booktracktime, bookorderid, booking_dtl_id, updatedon, updatedby)
        VALUES (booktrackdate, booktracktime, bookorderid, booking_dtl_id, updatedon, updatedby);
    ELSIF optype = 'Delete' THEN
        DELETE FROM tbl_courier_booking_tracking k WHERE k.booking_dtl_id = booking_dtl_id;
    ELSE
        UPDATE tbl_courier_booking_tracking SET
            booktrackdate = booktrackdate,
            booktracktime = booktracktime,
            bookorderid = bookorderid,
            updatedon = updatedon,
            updatedby = updatedby
        WHERE tbl_courier_booking_tracking.booking_dtl_id = booking_dtl_id;
    END IF;
END $$;

CREATE TABLE tbl_courier_booking_goods (
    bookgoodsid bigserial PRIMARY KEY,
    bookorderid integer,
    goodsid integer,
    sel text,
    slno integer,
    uomid integer,
    quantity double precision,
    rate double precision,
    online_courier_goodsdtl_id bigint
);

-- TransactionService.BookingOrderSave (goods rows; rows have no id of their own: the header's Edit and Delete clear them)
CREATE OR REPLACE FUNCTION usp_courierbookinggoodssave(
    bookorderid integer DEFAULT NULL,
    goodsid integer DEFAULT NULL,
    sel text DEFAULT NULL,
    slno integer DEFAULT NULL,
    uomid integer DEFAULT NULL,
    quantity double precision DEFAULT NULL,
    rate double precision DEFAULT NULL,
    optype text DEFAULT NULL,
    online_courier_goodsdtl_id bigint DEFAULT NULL
)
RETURNS void LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype IS DISTINCT FROM 'Delete' THEN
        INSERT INTO tbl_courier_booking_goods (bookorderid, goodsid, sel, slno, uomid, quantity, rate, online_courier_goodsdtl_id)
        VALUES (bookorderid, goodsid, sel, slno, uomid, quantity, rate, online_courier_goodsdtl_id);
    END IF;
END $$;

-- TransactionService.BookingOrderSave (UpdateBookingBNumberCourier): gives the booking the next B number if it has none
CREATE OR REPLACE FUNCTION usp_courier_bnumberupdate(
    bookorderid bigint DEFAULT NULL
)
RETURNS void LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    UPDATE tbl_courier_booking_hdr SET
        bnumber = (SELECT COALESCE(MAX(h.bnumber), 0) + 1 FROM tbl_courier_booking_hdr h)
    WHERE tbl_courier_booking_hdr.bookorderid = bookorderid
      AND tbl_courier_booking_hdr.bnumber IS NULL;
END $$;

-- ===== DebitNoteSave =====

CREATE TABLE tbl_debitnote (
    debitnoteid bigserial PRIMARY KEY,
    debitnote_no bigint,
    debitnote_date text,
    companyid bigint,
    branchid bigint,
    ledgerid bigint,
    bookingid bigint,
    purchasebillid bigint,
    basefare numeric,
    agentdisc numeric,
    invoiceamt numeric,
    fiscalyear text,
    cancellationamt numeric,
    debitnoteamt numeric,
    remarks text,
    purchasebilldtlid bigint,
    created_by bigint,
    created_date text,
    modify_by bigint,
    modify_date text
);

-- TransactionService.DebitNoteSave
CREATE OR REPLACE FUNCTION usp_debitnote_save(
    debitnote_no bigint DEFAULT NULL,
    debitnote_date text DEFAULT NULL,
    companyid bigint DEFAULT NULL,
    branchid bigint DEFAULT NULL,
    ledgerid bigint DEFAULT NULL,
    bookingid bigint DEFAULT NULL,
    purchasebillid bigint DEFAULT NULL,
    basefare numeric DEFAULT NULL,
    agentdisc numeric DEFAULT NULL,
    invoiceamt numeric DEFAULT NULL,
    fiscalyear text DEFAULT NULL,
    cancellationamt numeric DEFAULT NULL,
    debitnoteamt numeric DEFAULT NULL,
    remarks text DEFAULT NULL,
    purchasebilldtlid bigint DEFAULT NULL,
    created_by bigint DEFAULT NULL,
    created_date text DEFAULT NULL,
    modify_by bigint DEFAULT NULL,
    modify_date text DEFAULT NULL,
    optype text DEFAULT NULL,
    INOUT debitnoteid bigint DEFAULT NULL
)
RETURNS bigint LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'New' THEN
        INSERT INTO tbl_debitnote (debitnote_no, debitnote_date, companyid, branchid, ledgerid, bookingid, purchasebillid, basefare, agentdisc, invoiceamt, fiscalyear, cancellationamt, debitnoteamt, remarks, purchasebilldtlid, created_by, created_date, modify_by, modify_date)
        VALUES (debitnote_no, debitnote_date, companyid, branchid, ledgerid, bookingid, purchasebillid, basefare, agentdisc, invoiceamt, fiscalyear, cancellationamt, debitnoteamt, remarks, purchasebilldtlid, created_by, created_date, modify_by, modify_date)
        RETURNING tbl_debitnote.debitnoteid INTO debitnoteid;
    ELSIF optype = 'Delete' THEN
        DELETE FROM tbl_debitnote t WHERE t.debitnoteid = debitnoteid;
    ELSE
        UPDATE tbl_debitnote SET
            debitnote_no = debitnote_no,
            debitnote_date = debitnote_date,
            companyid = companyid,
            branchid = branchid,
            ledgerid = ledgerid,
            bookingid = bookingid,
            purchasebillid = purchasebillid,
            basefare = basefare,
            agentdisc = agentdisc,
            invoiceamt = invoiceamt,
            fiscalyear = fiscalyear,
            cancellationamt = cancellationamt,
            debitnoteamt = debitnoteamt,
            remarks = remarks,
            purchasebilldtlid = purchasebilldtlid,
            modify_by = modify_by,
            modify_date = modify_date
        WHERE tbl_debitnote.debitnoteid = debitnoteid;
    END IF;
END $$;

-- ===== CreditNoteNewSave =====

CREATE TABLE tbl_creditnote (
    creditnoteid bigserial PRIMARY KEY,
    creditnote_no bigint,
    creditnote_date text,
    companyid bigint,
    branchid bigint,
    ledgerid bigint,
    bookingid bigint,
    purchasebillid bigint,
    basefare numeric,
    cuscommamt numeric,
    agentdisc numeric,
    cancellationamt numeric,
    agentcancellationamt numeric,
    amtcollfrmcus numeric,
    creditnoteamt numeric,
    fiscalyear text,
    remarks text,
    created_by bigint,
    created_date text,
    modify_by bigint,
    modify_date text
);

-- TransactionService.CreditNoteNewSave
CREATE OR REPLACE FUNCTION usp_creditnote_save(
    creditnote_no bigint DEFAULT NULL,
    creditnote_date text DEFAULT NULL,
    companyid bigint DEFAULT NULL,
    branchid bigint DEFAULT NULL,
    ledgerid bigint DEFAULT NULL,
    bookingid bigint DEFAULT NULL,
    purchasebillid bigint DEFAULT NULL,
    basefare numeric DEFAULT NULL,
    cuscommamt numeric DEFAULT NULL,
    agentdisc numeric DEFAULT NULL,
    cancellationamt numeric DEFAULT NULL,
    agentcancellationamt numeric DEFAULT NULL,
    amtcollfrmcus numeric DEFAULT NULL,
    creditnoteamt numeric DEFAULT NULL,
    fiscalyear text DEFAULT NULL,
    remarks text DEFAULT NULL,
    created_by bigint DEFAULT NULL,
    created_date text DEFAULT NULL,
    modify_by bigint DEFAULT NULL,
    modify_date text DEFAULT NULL,
    optype text DEFAULT NULL,
    INOUT creditnoteid bigint DEFAULT NULL
)
RETURNS bigint LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'New' THEN
        INSERT INTO tbl_creditnote (creditnote_no, creditnote_date, companyid, branchid, ledgerid, bookingid, purchasebillid, basefare, cuscommamt, agentdisc, cancellationamt, agentcancellationamt, amtcollfrmcus, creditnoteamt, fiscalyear, remarks, created_by, created_date, modify_by, modify_date)
        VALUES (creditnote_no, creditnote_date, companyid, branchid, ledgerid, bookingid, purchasebillid, basefare, cuscommamt, agentdisc, cancellationamt, agentcancellationamt, amtcollfrmcus, creditnoteamt, fiscalyear, remarks, created_by, created_date, modify_by, modify_date)
        RETURNING tbl_creditnote.creditnoteid INTO creditnoteid;
    ELSIF optype = 'Delete' THEN
        DELETE FROM tbl_creditnote t WHERE t.creditnoteid = creditnoteid;
    ELSE
        UPDATE tbl_creditnote SET
            creditnote_no = creditnote_no,
            creditnote_date = creditnote_date,
            companyid = companyid,
            branchid = branchid,
            ledgerid = ledgerid,
            bookingid = bookingid,
            purchasebillid = purchasebillid,
            basefare = basefare,
            cuscommamt = cuscommamt,
            agentdisc = agentdisc,
            cancellationamt = cancellationamt,
            agentcancellationamt = agentcancellationamt,
            amtcollfrmcus = amtcollfrmcus,
            creditnoteamt = creditnoteamt,
            fiscalyear = fiscalyear,
            remarks = remarks,
            modify_by = modify_by,
            modify_date = modify_date
        WHERE tbl_creditnote.creditnoteid = creditnoteid;
    END IF;
END $$;

-- ===== SalesBillSave =====

CREATE TABLE tbl_sales_bill_hdr (
    salesbillid bigserial PRIMARY KEY,
    salesbillno bigint,
    salesbilldate text,
    companyid bigint,
    customerid bigint,
    billperiod text,
    fromdate text,
    todate text,
    remarks text,
    gross numeric,
    remoteareacharge numeric,
    commercialcharge numeric,
    addcorrectcharge numeric,
    fualamt numeric,
    securitycharge numeric,
    discper numeric,
    discamt numeric,
    staxper numeric,
    staxamt numeric,
    domesticper numeric,
    domesticamt numeric,
    esscharge numeric,
    nonstandard numeric,
    netextracharges numeric,
    addcorrectdetail text,
    netamt numeric,
    financialyear text,
    branchid bigint,
    createdby bigint,
    createddate text,
    modifyby bigint,
    modifydate text,
    overweightamt numeric
);

-- TransactionService.SalesBillSave
CREATE OR REPLACE FUNCTION usp_salesbillhdrsave(
    salesbillno bigint DEFAULT NULL,
    salesbilldate text DEFAULT NULL,
    companyid bigint DEFAULT NULL,
    customerid bigint DEFAULT NULL,
    billperiod text DEFAULT NULL,
    fromdate text DEFAULT NULL,
    todate text DEFAULT NULL,
    remarks text DEFAULT NULL,
    gross numeric DEFAULT NULL,
    remoteareacharge numeric DEFAULT NULL,
    commercialcharge numeric DEFAULT NULL,
    addcorrectcharge numeric DEFAULT NULL,
    fualamt numeric DEFAULT NULL,
    securitycharge numeric DEFAULT NULL,
    discper numeric DEFAULT NULL,
    discamt numeric DEFAULT NULL,
    staxper numeric DEFAULT NULL,
    staxamt numeric DEFAULT NULL,
    domesticper numeric DEFAULT NULL,
    domesticamt numeric DEFAULT NULL,
    esscharge numeric DEFAULT NULL,
    nonstandard numeric DEFAULT NULL,
    netextracharges numeric DEFAULT NULL,
    addcorrectdetail text DEFAULT NULL,
    netamt numeric DEFAULT NULL,
    financialyear text DEFAULT NULL,
    branchid bigint DEFAULT NULL,
    createdby bigint DEFAULT NULL,
    createddate text DEFAULT NULL,
    modifyby bigint DEFAULT NULL,
    modifydate text DEFAULT NULL,
    overweightamt numeric DEFAULT NULL,
    optype text DEFAULT NULL,
    INOUT salesbillid bigint DEFAULT NULL
)
RETURNS bigint LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'New' THEN
        INSERT INTO tbl_sales_bill_hdr (salesbillno, salesbilldate, companyid, customerid, billperiod, fromdate, todate, remarks, gross, remoteareacharge, commercialcharge, addcorrectcharge, fualamt, securitycharge, discper, discamt, staxper, staxamt, domesticper, domesticamt, esscharge, nonstandard, netextracharges, addcorrectdetail, netamt, financialyear, branchid, createdby, createddate, modifyby, modifydate, overweightamt)
        VALUES (salesbillno, salesbilldate, companyid, customerid, billperiod, fromdate, todate, remarks, gross, remoteareacharge, commercialcharge, addcorrectcharge, fualamt, securitycharge, discper, discamt, staxper, staxamt, domesticper, domesticamt, esscharge, nonstandard, netextracharges, addcorrectdetail, netamt, financialyear, branchid, createdby, createddate, modifyby, modifydate, overweightamt)
        RETURNING tbl_sales_bill_hdr.salesbillid INTO salesbillid;
    ELSIF optype = 'Delete' THEN
        DELETE FROM tbl_sales_bill_dtl d WHERE d.salesbillid = salesbillid;
        DELETE FROM tbl_sales_bill_hdr t WHERE t.salesbillid = salesbillid;
    ELSE
        UPDATE tbl_sales_bill_hdr SET
            salesbillno = salesbillno,
            salesbilldate = salesbilldate,
            companyid = companyid,
            customerid = customerid,
            billperiod = billperiod,
            fromdate = fromdate,
            todate = todate,
            remarks = remarks,
            gross = gross,
            remoteareacharge = remoteareacharge,
            commercialcharge = commercialcharge,
            addcorrectcharge = addcorrectcharge,
            fualamt = fualamt,
            securitycharge = securitycharge,
            discper = discper,
            discamt = discamt,
            staxper = staxper,
            staxamt = staxamt,
            domesticper = domesticper,
            domesticamt = domesticamt,
            esscharge = esscharge,
            nonstandard = nonstandard,
            netextracharges = netextracharges,
            addcorrectdetail = addcorrectdetail,
            netamt = netamt,
            financialyear = financialyear,
            branchid = branchid,
            modifyby = modifyby,
            modifydate = modifydate,
            overweightamt = overweightamt
        WHERE tbl_sales_bill_hdr.salesbillid = salesbillid;
    END IF;
END $$;

CREATE TABLE tbl_sales_bill_dtl (
    salesbilldtlid bigserial PRIMARY KEY,
    salesbillid bigint,
    shipperid bigint,
    bookorderid bigint,
    dtldate text,
    awbno text,
    countryid bigint,
    doctype text,
    weight double precision,
    fuelper double precision,
    amount double precision,
    essamt double precision,
    fper double precision,
    oversizecharge double precision,
    remotecharge double precision,
    source text,
    extracharges double precision,
    noofpkg bigint,
    commercial double precision,
    security double precision,
    correction double precision,
    pickupcharges double precision,
    overweightcharge double precision
);

-- TransactionService.SalesBillSave
CREATE OR REPLACE FUNCTION usp_salesbilldtlsave(
    salesbillid bigint DEFAULT NULL,
    shipperid bigint DEFAULT NULL,
    bookorderid bigint DEFAULT NULL,
    dtldate text DEFAULT NULL,
    awbno text DEFAULT NULL,
    countryid bigint DEFAULT NULL,
    doctype text DEFAULT NULL,
    weight double precision DEFAULT NULL,
    fuelper double precision DEFAULT NULL,
    amount double precision DEFAULT NULL,
    essamt double precision DEFAULT NULL,
    fper double precision DEFAULT NULL,
    oversizecharge double precision DEFAULT NULL,
    remotecharge double precision DEFAULT NULL,
    source text DEFAULT NULL,
    extracharges double precision DEFAULT NULL,
    noofpkg bigint DEFAULT NULL,
    commercial double precision DEFAULT NULL,
    security double precision DEFAULT NULL,
    correction double precision DEFAULT NULL,
    pickupcharges double precision DEFAULT NULL,
    overweightcharge double precision DEFAULT NULL,
    salesbilldtlid text DEFAULT NULL,
    optype text DEFAULT NULL
)
RETURNS void LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'New' THEN
        INSERT INTO tbl_sales_bill_dtl (salesbillid, shipperid, bookorderid, dtldate, awbno, countryid, doctype, weight, fuelper, amount, essamt, fper, oversizecharge, remotecharge, source, extracharges, noofpkg, commercial, security, correction, pickupcharges, overweightcharge)
        VALUES (salesbillid, shipperid, bookorderid, dtldate, awbno, countryid, doctype, weight, fuelper, amount, essamt, fper, oversizecharge, remotecharge, source, extracharges, noofpkg, commercial, security, correction, pickupcharges, overweightcharge);
    ELSIF optype = 'Delete' THEN
        DELETE FROM tbl_sales_bill_dtl t WHERE t.salesbilldtlid = NULLIF(salesbilldtlid, '')::bigint;
    ELSE
        UPDATE tbl_sales_bill_dtl SET
            salesbillid = salesbillid,
            shipperid = shipperid,
            bookorderid = bookorderid,
            dtldate = dtldate,
            awbno = awbno,
            countryid = countryid,
            doctype = doctype,
            weight = weight,
            fuelper = fuelper,
            amount = amount,
            essamt = essamt,
            fper = fper,
            oversizecharge = oversizecharge,
            remotecharge = remotecharge,
            source = source,
            extracharges = extracharges,
            noofpkg = noofpkg,
            commercial = commercial,
            security = security,
            correction = correction,
            pickupcharges = pickupcharges,
            overweightcharge = overweightcharge
        WHERE tbl_sales_bill_dtl.salesbilldtlid = NULLIF(salesbilldtlid, '')::bigint;
    END IF;
END $$;

-- ===== BillReceiptSave =====

CREATE TABLE tbl_bill_receipt_hdr (
    billreceiptid bigserial PRIMARY KEY,
    billreceiptno bigint,
    billreceiptdate text,
    customerid bigint,
    bankname text,
    chequeno text,
    paymode text,
    amount double precision,
    pdate text,
    pendingamt double precision,
    totalamt double precision,
    remarks text,
    financialyear text,
    companyid text,
    branchid text,
    createdby bigint,
    createddate text,
    modifyby bigint,
    modifydate text
);

-- TransactionService.BillReceiptSave
CREATE OR REPLACE FUNCTION usp_billreceipthdrsave(
    billreceiptno bigint DEFAULT NULL,
    billreceiptdate text DEFAULT NULL,
    customerid bigint DEFAULT NULL,
    bankname text DEFAULT NULL,
    chequeno text DEFAULT NULL,
    paymode text DEFAULT NULL,
    amount double precision DEFAULT NULL,
    pdate text DEFAULT NULL,
    pendingamt double precision DEFAULT NULL,
    totalamt double precision DEFAULT NULL,
    remarks text DEFAULT NULL,
    financialyear text DEFAULT NULL,
    companyid text DEFAULT NULL,
    branchid text DEFAULT NULL,
    createdby bigint DEFAULT NULL,
    createddate text DEFAULT NULL,
    modifyby bigint DEFAULT NULL,
    modifydate text DEFAULT NULL,
    optype text DEFAULT NULL,
    INOUT billreceiptid bigint DEFAULT NULL
)
RETURNS bigint LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'New' THEN
        INSERT INTO tbl_bill_receipt_hdr (billreceiptno, billreceiptdate, customerid, bankname, chequeno, paymode, amount, pdate, pendingamt, totalamt, remarks, financialyear, companyid, branchid, createdby, createddate, modifyby, modifydate)
        VALUES (billreceiptno, billreceiptdate, customerid, bankname, chequeno, paymode, amount, pdate, pendingamt, totalamt, remarks, financialyear, companyid, branchid, createdby, createddate, modifyby, modifydate)
        RETURNING tbl_bill_receipt_hdr.billreceiptid INTO billreceiptid;
    ELSIF optype = 'Delete' THEN
        DELETE FROM tbl_bill_receipt_dtl d WHERE d.billreceiptid = billreceiptid;
        DELETE FROM tbl_bill_receipt_hdr t WHERE t.billreceiptid = billreceiptid;
    ELSE
        UPDATE tbl_bill_receipt_hdr SET
            billreceiptno = billreceiptno,
            billreceiptdate = billreceiptdate,
            customerid = customerid,
            bankname = bankname,
            chequeno = chequeno,
            paymode = paymode,
            amount = amount,
            pdate = pdate,
            pendingamt = pendingamt,
            totalamt = totalamt,
            remarks = remarks,
            financialyear = financialyear,
            companyid = companyid,
            branchid = branchid,
            modifyby = modifyby,
            modifydate = modifydate
        WHERE tbl_bill_receipt_hdr.billreceiptid = billreceiptid;
    END IF;
END $$;

CREATE TABLE tbl_bill_receipt_dtl (
    billreceiptdtlid bigserial PRIMARY KEY,
    billreceiptid bigint,
    billno bigint,
    billdate text,
    billamount double precision,
    paidamount double precision,
    paynow double precision,
    balance double precision,
    salesbillid bigint
);

-- TransactionService.BillReceiptSave
CREATE OR REPLACE FUNCTION usp_billreceiptdtlsave(
    billreceiptid bigint DEFAULT NULL,
    billno bigint DEFAULT NULL,
    billdate text DEFAULT NULL,
    billamount double precision DEFAULT NULL,
    paidamount double precision DEFAULT NULL,
    paynow double precision DEFAULT NULL,
    balance double precision DEFAULT NULL,
    salesbillid bigint DEFAULT NULL,
    billreceiptdtlid bigint DEFAULT NULL,
    optype text DEFAULT NULL
)
RETURNS void LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'New' THEN
        INSERT INTO tbl_bill_receipt_dtl (billreceiptid, billno, billdate, billamount, paidamount, paynow, balance, salesbillid)
        VALUES (billreceiptid, billno, billdate, billamount, paidamount, paynow, balance, salesbillid);
    ELSIF optype = 'Delete' THEN
        DELETE FROM tbl_bill_receipt_dtl t WHERE t.billreceiptdtlid = billreceiptdtlid;
    ELSE
        UPDATE tbl_bill_receipt_dtl SET
            billreceiptid = billreceiptid,
            billno = billno,
            billdate = billdate,
            billamount = billamount,
            paidamount = paidamount,
            paynow = paynow,
            balance = balance,
            salesbillid = salesbillid
        WHERE tbl_bill_receipt_dtl.billreceiptdtlid = billreceiptdtlid;
    END IF;
END $$;

-- ===== AccGroupSave =====

CREATE TABLE tbl_acc_group (
    group_id bigserial PRIMARY KEY,
    group_name text,
    under_group_id bigint,
    nature_of_group text,
    group_behave text,
    nett_debit text,
    used_calculation text,
    method_allocate text,
    active text,
    createdby bigint,
    createddate text,
    modifiedby bigint,
    modifieddate text
);

-- TransactionService.AccGroupSave
CREATE OR REPLACE FUNCTION usp_accgroup_save(
    "group" text DEFAULT NULL,
    under_group_id bigint DEFAULT NULL,
    nature_of_group text DEFAULT NULL,
    group_behave text DEFAULT NULL,
    nett_debit text DEFAULT NULL,
    used_calculation text DEFAULT NULL,
    method_allocate text DEFAULT NULL,
    active text DEFAULT NULL,
    createdby bigint DEFAULT NULL,
    createddate text DEFAULT NULL,
    modifiedby bigint DEFAULT NULL,
    modifieddate text DEFAULT NULL,
    optype text DEFAULT NULL,
    INOUT group_id bigint DEFAULT NULL
)
RETURNS bigint LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'New' THEN
        INSERT INTO tbl_acc_group (group_name, under_group_id, nature_of_group, group_behave, nett_debit, used_calculation, method_allocate, active, createdby, createddate, modifiedby, modifieddate)
        VALUES ("group", under_group_id, nature_of_group, group_behave, nett_debit, used_calculation, method_allocate, active, createdby, createddate, modifiedby, modifieddate)
        RETURNING tbl_acc_group.group_id INTO group_id;
    ELSIF optype = 'Delete' THEN
        DELETE FROM tbl_acc_group t WHERE t.group_id = group_id;
    ELSE
        UPDATE tbl_acc_group SET
            group_name = "group",
            under_group_id = under_group_id,
            nature_of_group = nature_of_group,
            group_behave = group_behave,
            nett_debit = nett_debit,
            used_calculation = used_calculation,
            method_allocate = method_allocate,
            active = active,
            modifiedby = modifiedby,
            modifieddate = modifieddate
        WHERE tbl_acc_group.group_id = group_id;
    END IF;
END $$;

-- ===== CARGODELIVERYBILLSave =====

CREATE TABLE tbl_cargo_delivery_bill (
    delivery_id bigserial PRIMARY KEY,
    voucher_no bigint,
    voucher_date text,
    invoice_no text,
    invoice_date text,
    company_id bigint,
    branch_id bigint,
    party_id text,
    box_to_pay text,
    mawb_id bigint,
    delivered_thru text,
    courier_charges double precision,
    remarks text,
    fiscal_year text,
    createdby bigint,
    createddate text,
    modifyby bigint,
    modifydate text
);

-- TransactionService.CARGODELIVERYBILLSave
CREATE OR REPLACE FUNCTION usp_cargodeliverybill_hdrsave(
    voucher_no bigint DEFAULT NULL,
    voucher_date text DEFAULT NULL,
    invoice_no text DEFAULT NULL,
    invoice_date text DEFAULT NULL,
    company_id bigint DEFAULT NULL,
    branch_id bigint DEFAULT NULL,
    party_id text DEFAULT NULL,
    box_to_pay text DEFAULT NULL,
    mawb_id bigint DEFAULT NULL,
    delivered_thru text DEFAULT NULL,
    courier_charges double precision DEFAULT NULL,
    remarks text DEFAULT NULL,
    fiscal_year text DEFAULT NULL,
    createdby bigint DEFAULT NULL,
    createddate text DEFAULT NULL,
    modifyby bigint DEFAULT NULL,
    modifydate text DEFAULT NULL,
    optype text DEFAULT NULL,
    INOUT delivery_id bigint DEFAULT NULL
)
RETURNS bigint LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'New' THEN
        INSERT INTO tbl_cargo_delivery_bill (voucher_no, voucher_date, invoice_no, invoice_date, company_id, branch_id, party_id, box_to_pay, mawb_id, delivered_thru, courier_charges, remarks, fiscal_year, createdby, createddate, modifyby, modifydate)
        VALUES (voucher_no, voucher_date, invoice_no, invoice_date, company_id, branch_id, party_id, box_to_pay, mawb_id, delivered_thru, courier_charges, remarks, fiscal_year, createdby, createddate, modifyby, modifydate)
        RETURNING tbl_cargo_delivery_bill.delivery_id INTO delivery_id;
    ELSIF optype = 'Delete' THEN
        DELETE FROM tbl_cargo_delivery_bill t WHERE t.delivery_id = delivery_id;
    ELSE
        UPDATE tbl_cargo_delivery_bill SET
            voucher_no = voucher_no,
            voucher_date = voucher_date,
            invoice_no = invoice_no,
            invoice_date = invoice_date,
            company_id = company_id,
            branch_id = branch_id,
            party_id = party_id,
            box_to_pay = box_to_pay,
            mawb_id = mawb_id,
            delivered_thru = delivered_thru,
            courier_charges = courier_charges,
            remarks = remarks,
            fiscal_year = fiscal_year,
            modifyby = modifyby,
            modifydate = modifydate
        WHERE tbl_cargo_delivery_bill.delivery_id = delivery_id;
    END IF;
END $$;

-- ===== ContraSave =====

CREATE TABLE tbl_contra_hdr (
    contraid bigserial PRIMARY KEY,
    contrano bigint,
    contradate text,
    postingdate text,
    bankid text,
    totalamount double precision,
    narration text,
    companyid bigint,
    branchid bigint,
    createdby bigint,
    createddate text,
    modifyby bigint,
    modifydate text
);

-- TransactionService.ContraSave
CREATE OR REPLACE FUNCTION usp_contrahdrsave(
    contrano bigint DEFAULT NULL,
    contradate text DEFAULT NULL,
    postingdate text DEFAULT NULL,
    bankid text DEFAULT NULL,
    totalamount double precision DEFAULT NULL,
    narration text DEFAULT NULL,
    companyid bigint DEFAULT NULL,
    branchid bigint DEFAULT NULL,
    createdby bigint DEFAULT NULL,
    createddate text DEFAULT NULL,
    modifyby bigint DEFAULT NULL,
    modifydate text DEFAULT NULL,
    optype text DEFAULT NULL,
    INOUT contraid bigint DEFAULT NULL
)
RETURNS bigint LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'New' THEN
        INSERT INTO tbl_contra_hdr (contrano, contradate, postingdate, bankid, totalamount, narration, companyid, branchid, createdby, createddate, modifyby, modifydate)
        VALUES (contrano, contradate, postingdate, bankid, totalamount, narration, companyid, branchid, createdby, createddate, modifyby, modifydate)
        RETURNING tbl_contra_hdr.contraid INTO contraid;
    ELSIF optype = 'Delete' THEN
        DELETE FROM tbl_contra_dtl d WHERE d.contraid = contraid;
        DELETE FROM tbl_contra_hdr t WHERE t.contraid = contraid;
    ELSE
        UPDATE tbl_contra_hdr SET
            contrano = contrano,
            contradate = contradate,
            postingdate = postingdate,
            bankid = bankid,
            totalamount = totalamount,
            narration = narration,
            companyid = companyid,
            branchid = branchid,
            modifyby = modifyby,
            modifydate = modifydate
        WHERE tbl_contra_hdr.contraid = contraid;
        DELETE FROM tbl_contra_dtl d WHERE d.contraid = contraid;
    END IF;
END $$;

CREATE TABLE tbl_contra_dtl (
    contradtlid bigserial PRIMARY KEY,
    contraid bigint,
    ledgerid bigint,
    particulars text,
    amount double precision
);

-- TransactionService.ContraSave (rows have no id of their own: the header's Edit and Delete clear them)
CREATE OR REPLACE FUNCTION usp_contradtlsave(
    contraid bigint DEFAULT NULL,
    ledgerid bigint DEFAULT NULL,
    particulars text DEFAULT NULL,
    amount double precision DEFAULT NULL,
    optype text DEFAULT NULL
)
RETURNS void LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype IS DISTINCT FROM 'Delete' THEN
        INSERT INTO tbl_contra_dtl (contraid, ledgerid, particulars, amount)
        VALUES (contraid, ledgerid, particulars, amount);
    END IF;
END $$;

-- ===== DenominationSave =====

CREATE TABLE tbl_currency_denomination_hdr (
    currencydenomid bigserial PRIMARY KEY,
    voucherno bigint,
    voucherdate text,
    currencyid bigint,
    currencyvalue double precision,
    enteredvalue double precision,
    companyid bigint,
    branchid bigint,
    remarks text,
    createdby bigint,
    createddate text,
    modifiedby bigint,
    modifieddate text
);

-- TransactionService.DenominationSave
CREATE OR REPLACE FUNCTION usp_currencydenominationhdrsave(
    voucherno bigint DEFAULT NULL,
    voucherdate text DEFAULT NULL,
    currencyid bigint DEFAULT NULL,
    currencyvalue double precision DEFAULT NULL,
    enteredvalue double precision DEFAULT NULL,
    companyid bigint DEFAULT NULL,
    branchid bigint DEFAULT NULL,
    remarks text DEFAULT NULL,
    createdby bigint DEFAULT NULL,
    createddate text DEFAULT NULL,
    modifiedby bigint DEFAULT NULL,
    modifieddate text DEFAULT NULL,
    optype text DEFAULT NULL,
    INOUT currencydenomid bigint DEFAULT NULL
)
RETURNS bigint LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'New' THEN
        INSERT INTO tbl_currency_denomination_hdr (voucherno, voucherdate, currencyid, currencyvalue, enteredvalue, companyid, branchid, remarks, createdby, createddate, modifiedby, modifieddate)
        VALUES (voucherno, voucherdate, currencyid, currencyvalue, enteredvalue, companyid, branchid, remarks, createdby, createddate, modifiedby, modifieddate)
        RETURNING tbl_currency_denomination_hdr.currencydenomid INTO currencydenomid;
    ELSIF optype = 'Delete' THEN
        DELETE FROM tbl_currency_denomination_dtl d WHERE d.currencydenomid = currencydenomid;
        DELETE FROM tbl_currency_denomination_hdr t WHERE t.currencydenomid = currencydenomid;
    ELSE
        UPDATE tbl_currency_denomination_hdr SET
            voucherno = voucherno,
            voucherdate = voucherdate,
            currencyid = currencyid,
            currencyvalue = currencyvalue,
            enteredvalue = enteredvalue,
            companyid = companyid,
            branchid = branchid,
            remarks = remarks,
            modifiedby = modifiedby,
            modifieddate = modifieddate
        WHERE tbl_currency_denomination_hdr.currencydenomid = currencydenomid;
        DELETE FROM tbl_currency_denomination_dtl d WHERE d.currencydenomid = currencydenomid;
    END IF;
END $$;

CREATE TABLE tbl_currency_denomination_dtl (
    currencydenomdtlid bigserial PRIMARY KEY,
    currencydenomid bigint,
    denomination double precision,
    nos double precision,
    value double precision
);

-- TransactionService.DenominationSave (rows have no id of their own: the header's Edit and Delete clear them)
CREATE OR REPLACE FUNCTION usp_currencydenomination_dtl_save(
    currencydenomid bigint DEFAULT NULL,
    denomination double precision DEFAULT NULL,
    nos double precision DEFAULT NULL,
    value double precision DEFAULT NULL,
    optype text DEFAULT NULL
)
RETURNS void LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype IS DISTINCT FROM 'Delete' THEN
        INSERT INTO tbl_currency_denomination_dtl (currencydenomid, denomination, nos, value)
        VALUES (currencydenomid, denomination, nos, value);
    END IF;
END $$;

-- ===== CargoQuotaionSave =====

CREATE TABLE tbl_cargo_quotation_hdr (
    quotationid bigserial PRIMARY KEY,
    quotationno bigint,
    quotationdate text,
    companyid bigint,
    branchid bigint,
    countryid bigint,
    shipmode text,
    pickup_miles double precision,
    sourceid bigint,
    customerid bigint,
    customername text,
    exist text,
    address text,
    city text,
    email text,
    phoneno text,
    totalboxes bigint,
    totalcbm double precision,
    packing_charges double precision,
    pickup_branchid bigint,
    totalweight double precision,
    pickupcharges double precision,
    totalamount double precision,
    othercharges double precision,
    netamount double precision,
    createdby bigint,
    createddate text,
    modifiedby bigint,
    modifieddate text,
    financialyear text,
    shipperid bigint
);

-- TransactionService.CargoQuotaionSave
CREATE OR REPLACE FUNCTION usp_cargoquotationheadersave(
    quotationno bigint DEFAULT NULL,
    quotationdate text DEFAULT NULL,
    companyid bigint DEFAULT NULL,
    branchid bigint DEFAULT NULL,
    countryid bigint DEFAULT NULL,
    shipmode text DEFAULT NULL,
    pickup_miles double precision DEFAULT NULL,
    sourceid bigint DEFAULT NULL,
    customerid bigint DEFAULT NULL,
    customername text DEFAULT NULL,
    exist text DEFAULT NULL,
    address text DEFAULT NULL,
    city text DEFAULT NULL,
    email text DEFAULT NULL,
    phoneno text DEFAULT NULL,
    totalboxes bigint DEFAULT NULL,
    totalcbm double precision DEFAULT NULL,
    packing_charges double precision DEFAULT NULL,
    pickup_branchid bigint DEFAULT NULL,
    totalweight double precision DEFAULT NULL,
    pickupcharges double precision DEFAULT NULL,
    totalamount double precision DEFAULT NULL,
    othercharges double precision DEFAULT NULL,
    netamount double precision DEFAULT NULL,
    createdby bigint DEFAULT NULL,
    createddate text DEFAULT NULL,
    modifiedby bigint DEFAULT NULL,
    modifieddate text DEFAULT NULL,
    financialyear text DEFAULT NULL,
    optype text DEFAULT NULL,
    shipperid bigint DEFAULT NULL,
    INOUT quotationid bigint DEFAULT NULL
)
RETURNS bigint LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'New' THEN
        INSERT INTO tbl_cargo_quotation_hdr (quotationno, quotationdate, companyid, branchid, countryid, shipmode, pickup_miles, sourceid, customerid, customername, exist, address, city, email, phoneno, totalboxes, totalcbm, packing_charges, pickup_branchid, totalweight, pickupcharges, totalamount, othercharges, netamount, createdby, createddate, modifiedby, modifieddate, financialyear, shipperid)
        VALUES (quotationno, quotationdate, companyid, branchid, countryid, shipmode, pickup_miles, sourceid, customerid, customername, exist, address, city, email, phoneno, totalboxes, totalcbm, packing_charges, pickup_branchid, totalweight, pickupcharges, totalamount, othercharges, netamount, createdby, createddate, modifiedby, modifieddate, financialyear, shipperid)
        RETURNING tbl_cargo_quotation_hdr.quotationid INTO quotationid;
    ELSIF optype = 'Delete' THEN
        DELETE FROM tbl_cargo_quotation_dtl d WHERE d.quotationid = quotationid;
        DELETE FROM tbl_cargo_quotation_hdr t WHERE t.quotationid = quotationid;
    ELSE
        UPDATE tbl_cargo_quotation_hdr SET
            quotationno = quotationno,
            quotationdate = quotationdate,
            companyid = companyid,
            branchid = branchid,
            countryid = countryid,
            shipmode = shipmode,
            pickup_miles = pickup_miles,
            sourceid = sourceid,
            customerid = customerid,
            customername = customername,
            exist = exist,
            address = address,
            city = city,
            email = email,
            phoneno = phoneno,
            totalboxes = totalboxes,
            totalcbm = totalcbm,
            packing_charges = packing_charges,
            pickup_branchid = pickup_branchid,
            totalweight = totalweight,
            pickupcharges = pickupcharges,
            totalamount = totalamount,
            othercharges = othercharges,
            netamount = netamount,
            modifiedby = modifiedby,
            modifieddate = modifieddate,
            financialyear = financialyear,
            shipperid = shipperid
        WHERE tbl_cargo_quotation_hdr.quotationid = quotationid;
        DELETE FROM tbl_cargo_quotation_dtl d WHERE d.quotationid = quotationid;
    END IF;
END $$;

CREATE TABLE tbl_cargo_quotation_dtl (
    quotationdtlid bigserial PRIMARY KEY,
    quotationid bigint,
    boxselect text,
    cboxtypeid bigint,
    cboxtype text,
    cboxsizeid bigint,
    cboxsize text,
    cboxlength double precision,
    cboxwidth double precision,
    cboxheight double precision,
    dimension text,
    noofbox bigint,
    cbcm double precision,
    cbm double precision,
    actweight double precision,
    billweight double precision,
    rateper text,
    rate double precision,
    amount double precision,
    gooddescription text,
    shipperrate double precision,
    profitrate double precision
);

-- TransactionService.CargoQuotaionSave (rows have no id of their own: the header's Edit and Delete clear them)
CREATE OR REPLACE FUNCTION usp_cargoquotationdetailsave(
    quotationid bigint DEFAULT NULL,
    boxselect text DEFAULT NULL,
    cboxtypeid bigint DEFAULT NULL,
    cboxtype text DEFAULT NULL,
    cboxsizeid bigint DEFAULT NULL,
    cboxsize text DEFAULT NULL,
    cboxlength double precision DEFAULT NULL,
    cboxwidth double precision DEFAULT NULL,
    cboxheight double precision DEFAULT NULL,
    dimension text DEFAULT NULL,
    noofbox bigint DEFAULT NULL,
    cbcm double precision DEFAULT NULL,
    cbm double precision DEFAULT NULL,
    actweight double precision DEFAULT NULL,
    billweight double precision DEFAULT NULL,
    rateper text DEFAULT NULL,
    rate double precision DEFAULT NULL,
    amount double precision DEFAULT NULL,
    gooddescription text DEFAULT NULL,
    shipperrate double precision DEFAULT NULL,
    profitrate double precision DEFAULT NULL,
    optype text DEFAULT NULL
)
RETURNS void LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype IS DISTINCT FROM 'Delete' THEN
        INSERT INTO tbl_cargo_quotation_dtl (quotationid, boxselect, cboxtypeid, cboxtype, cboxsizeid, cboxsize, cboxlength, cboxwidth, cboxheight, dimension, noofbox, cbcm, cbm, actweight, billweight, rateper, rate, amount, gooddescription, shipperrate, profitrate)
        VALUES (quotationid, boxselect, cboxtypeid, cboxtype, cboxsizeid, cboxsize, cboxlength, cboxwidth, cboxheight, dimension, noofbox, cbcm, cbm, actweight, billweight, rateper, rate, amount, gooddescription, shipperrate, profitrate);
    END IF;
END $$;

-- ===== BillPayMentSave =====

CREATE TABLE tbl_bill_payment_hdr (
    paymentid bigserial PRIMARY KEY,
    paymentno bigint,
    paymentdate text,
    shipperid bigint,
    bankname text,
    chequeno text,
    paymode text,
    totalamount double precision,
    balanceamount double precision,
    remarks text,
    createdby bigint,
    createddate text,
    modifyby bigint,
    modifydate text,
    companyid bigint,
    branchid bigint
);

-- TransactionService.BillPayMentSave
CREATE OR REPLACE FUNCTION usp_billpaymenthdrsave(
    paymentno bigint DEFAULT NULL,
    paymentdate text DEFAULT NULL,
    shipperid bigint DEFAULT NULL,
    bankname text DEFAULT NULL,
    chequeno text DEFAULT NULL,
    paymode text DEFAULT NULL,
    totalamount double precision DEFAULT NULL,
    balanceamount double precision DEFAULT NULL,
    remarks text DEFAULT NULL,
    createdby bigint DEFAULT NULL,
    createddate text DEFAULT NULL,
    modifyby bigint DEFAULT NULL,
    modifydate text DEFAULT NULL,
    companyid bigint DEFAULT NULL,
    branchid bigint DEFAULT NULL,
    optype text DEFAULT NULL,
    INOUT paymentid bigint DEFAULT NULL
)
RETURNS bigint LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'New' THEN
        INSERT INTO tbl_bill_payment_hdr (paymentno, paymentdate, shipperid, bankname, chequeno, paymode, totalamount, balanceamount, remarks, createdby, createddate, modifyby, modifydate, companyid, branchid)
        VALUES (paymentno, paymentdate, shipperid, bankname, chequeno, paymode, totalamount, balanceamount, remarks, createdby, createddate, modifyby, modifydate, companyid, branchid)
        RETURNING tbl_bill_payment_hdr.paymentid INTO paymentid;
    ELSIF optype = 'Delete' THEN
        DELETE FROM tbl_bill_payment_dtl d WHERE d.paymentid = paymentid;
        DELETE FROM tbl_bill_payment_hdr t WHERE t.paymentid = paymentid;
    ELSE
        UPDATE tbl_bill_payment_hdr SET
            paymentno = paymentno,
            paymentdate = paymentdate,
            shipperid = shipperid,
            bankname = bankname,
            chequeno = chequeno,
            paymode = paymode,
            totalamount = totalamount,
            balanceamount = balanceamount,
            remarks = remarks,
            modifyby = modifyby,
            modifydate = modifydate,
            companyid = companyid,
            branchid = branchid
        WHERE tbl_bill_payment_hdr.paymentid = paymentid;
    END IF;
END $$;

CREATE TABLE tbl_bill_payment_dtl (
    paymentdtlid bigserial PRIMARY KEY,
    paymentid bigint,
    purchaseid bigint,
    payamount double precision,
    paidamount double precision
);

-- TransactionService.BillPayMentSave
CREATE OR REPLACE FUNCTION usp_billpaymentdtlsave(
    paymentdtlid bigint DEFAULT NULL,
    paymentid bigint DEFAULT NULL,
    purchaseid bigint DEFAULT NULL,
    payamount double precision DEFAULT NULL,
    paidamount double precision DEFAULT NULL,
    optype text DEFAULT NULL
)
RETURNS void LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'New' THEN
        INSERT INTO tbl_bill_payment_dtl (paymentid, purchaseid, payamount, paidamount)
        VALUES (paymentid, purchaseid, payamount, paidamount);
    ELSIF optype = 'Delete' THEN
        DELETE FROM tbl_bill_payment_dtl t WHERE t.paymentdtlid = paymentdtlid;
    ELSE
        UPDATE tbl_bill_payment_dtl SET
            paymentid = paymentid,
            purchaseid = purchaseid,
            payamount = payamount,
            paidamount = paidamount
        WHERE tbl_bill_payment_dtl.paymentdtlid = paymentdtlid;
    END IF;
END $$;

-- ===== CreditNoteSave =====

CREATE TABLE tbl_credit_note_hdr (
    creditid bigserial PRIMARY KEY,
    creditno bigint,
    creditdate text,
    customerid bigint,
    remarks text,
    financialyear text,
    companyid text,
    branchid text,
    createdby bigint,
    createddate text,
    modifyby bigint,
    modifydate text,
    creditfrom text,
    totalamount double precision
);

-- TransactionService.CreditNoteSave
CREATE OR REPLACE FUNCTION usp_creditnotehdrsave(
    creditno bigint DEFAULT NULL,
    creditdate text DEFAULT NULL,
    customerid bigint DEFAULT NULL,
    remarks text DEFAULT NULL,
    financialyear text DEFAULT NULL,
    companyid text DEFAULT NULL,
    branchid text DEFAULT NULL,
    createdby bigint DEFAULT NULL,
    createddate text DEFAULT NULL,
    modifyby bigint DEFAULT NULL,
    modifydate text DEFAULT NULL,
    creditfrom text DEFAULT NULL,
    totalamount double precision DEFAULT NULL,
    optype text DEFAULT NULL,
    INOUT creditid bigint DEFAULT NULL
)
RETURNS bigint LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'New' THEN
        INSERT INTO tbl_credit_note_hdr (creditno, creditdate, customerid, remarks, financialyear, companyid, branchid, createdby, createddate, modifyby, modifydate, creditfrom, totalamount)
        VALUES (creditno, creditdate, customerid, remarks, financialyear, companyid, branchid, createdby, createddate, modifyby, modifydate, creditfrom, totalamount)
        RETURNING tbl_credit_note_hdr.creditid INTO creditid;
    ELSIF optype = 'Delete' THEN
        DELETE FROM tbl_credit_note_dtl d WHERE d.creditid = creditid;
        DELETE FROM tbl_credit_note_hdr t WHERE t.creditid = creditid;
    ELSE
        UPDATE tbl_credit_note_hdr SET
            creditno = creditno,
            creditdate = creditdate,
            customerid = customerid,
            remarks = remarks,
            financialyear = financialyear,
            companyid = companyid,
            branchid = branchid,
            modifyby = modifyby,
            modifydate = modifydate,
            creditfrom = creditfrom,
            totalamount = totalamount
        WHERE tbl_credit_note_hdr.creditid = creditid;
    END IF;
END $$;

CREATE TABLE tbl_credit_note_dtl (
    creditdtlid bigserial PRIMARY KEY,
    creditid bigint,
    billno bigint,
    billdate text,
    billamt double precision,
    paidamt double precision,
    creditamt double precision,
    salesbillid bigint,
    reason text,
    creditfrom text
);

-- TransactionService.CreditNoteSave
CREATE OR REPLACE FUNCTION usp_creditdtlsave(
    creditid bigint DEFAULT NULL,
    billno bigint DEFAULT NULL,
    billdate text DEFAULT NULL,
    billamt double precision DEFAULT NULL,
    paidamt double precision DEFAULT NULL,
    creditamt double precision DEFAULT NULL,
    salesbillid bigint DEFAULT NULL,
    reason text DEFAULT NULL,
    creditfrom text DEFAULT NULL,
    creditdtlid bigint DEFAULT NULL,
    optype text DEFAULT NULL
)
RETURNS void LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'New' THEN
        INSERT INTO tbl_credit_note_dtl (creditid, billno, billdate, billamt, paidamt, creditamt, salesbillid, reason, creditfrom)
        VALUES (creditid, billno, billdate, billamt, paidamt, creditamt, salesbillid, reason, creditfrom);
    ELSIF optype = 'Delete' THEN
        DELETE FROM tbl_credit_note_dtl t WHERE t.creditdtlid = creditdtlid;
    ELSE
        UPDATE tbl_credit_note_dtl SET
            creditid = creditid,
            billno = billno,
            billdate = billdate,
            billamt = billamt,
            paidamt = paidamt,
            creditamt = creditamt,
            salesbillid = salesbillid,
            reason = reason,
            creditfrom = creditfrom
        WHERE tbl_credit_note_dtl.creditdtlid = creditdtlid;
    END IF;
END $$;

-- ===== CurrencyTransferSave =====

CREATE TABLE tbl_currency_transfer_hdr (
    transferid bigserial PRIMARY KEY,
    transferno bigint,
    transferdate text,
    companyid bigint,
    frombranchid bigint,
    tobranchid bigint,
    remarks text,
    financialyear text,
    createdby bigint,
    createddate text,
    modifyby bigint,
    modifydate text,
    netamt double precision
);

-- TransactionService.CurrencyTransferSave
CREATE OR REPLACE FUNCTION uspcurrencytransferhdrsave(
    transferno bigint DEFAULT NULL,
    transferdate text DEFAULT NULL,
    companyid bigint DEFAULT NULL,
    frombranchid bigint DEFAULT NULL,
    tobranchid bigint DEFAULT NULL,
    remarks text DEFAULT NULL,
    financialyear text DEFAULT NULL,
    createdby bigint DEFAULT NULL,
    createddate text DEFAULT NULL,
    modifyby bigint DEFAULT NULL,
    modifydate text DEFAULT NULL,
    optype text DEFAULT NULL,
    netamt double precision DEFAULT NULL,
    INOUT transferid bigint DEFAULT NULL
)
RETURNS bigint LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'New' THEN
        INSERT INTO tbl_currency_transfer_hdr (transferno, transferdate, companyid, frombranchid, tobranchid, remarks, financialyear, createdby, createddate, modifyby, modifydate, netamt)
        VALUES (transferno, transferdate, companyid, frombranchid, tobranchid, remarks, financialyear, createdby, createddate, modifyby, modifydate, netamt)
        RETURNING tbl_currency_transfer_hdr.transferid INTO transferid;
    ELSIF optype = 'Delete' THEN
        DELETE FROM tbl_currency_transfer_dtl d WHERE d.transferid = transferid;
        DELETE FROM tbl_currency_transfer_hdr t WHERE t.transferid = transferid;
    ELSE
        UPDATE tbl_currency_transfer_hdr SET
            transferno = transferno,
            transferdate = transferdate,
            companyid = companyid,
            frombranchid = frombranchid,
            tobranchid = tobranchid,
            remarks = remarks,
            financialyear = financialyear,
            modifyby = modifyby,
            modifydate = modifydate,
            netamt = netamt
        WHERE tbl_currency_transfer_hdr.transferid = transferid;
        DELETE FROM tbl_currency_transfer_dtl d WHERE d.transferid = transferid;
    END IF;
END $$;

CREATE TABLE tbl_currency_transfer_dtl (
    transferdtlid bigserial PRIMARY KEY,
    transferid bigint,
    currencyid bigint,
    transferqty double precision,
    rate double precision,
    totalamt double precision,
    remarks text
);

-- TransactionService.CurrencyTransferSave (rows have no id of their own: the header's Edit and Delete clear them)
CREATE OR REPLACE FUNCTION uspcurrencytransferdtlsave(
    transferid bigint DEFAULT NULL,
    currencyid bigint DEFAULT NULL,
    transferqty double precision DEFAULT NULL,
    rate double precision DEFAULT NULL,
    totalamt double precision DEFAULT NULL,
    remarks text DEFAULT NULL,
    optype text DEFAULT NULL
)
RETURNS void LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype IS DISTINCT FROM 'Delete' THEN
        INSERT INTO tbl_currency_transfer_dtl (transferid, currencyid, transferqty, rate, totalamt, remarks)
        VALUES (transferid, currencyid, transferqty, rate, totalamt, remarks);
    END IF;
END $$;

-- ===== CargoCustomInvoiceSave =====

CREATE TABLE tbl_cargo_custom_invoice_hdr (
    invoiceid bigserial PRIMARY KEY,
    invoiceno bigint,
    invoicedate text,
    companyid bigint,
    branchid bigint,
    bookingid bigint,
    currencyid bigint,
    remarks text,
    netamt double precision,
    createdby bigint,
    createddate text,
    modifyby bigint,
    modifydate text,
    customval double precision,
    amount double precision,
    regeneratesignature boolean
);

-- TransactionService.CargoCustomInvoiceSave
CREATE OR REPLACE FUNCTION usp_cargo_custominvoice_hdr_save(
    invoiceno bigint DEFAULT NULL,
    invoicedate text DEFAULT NULL,
    companyid bigint DEFAULT NULL,
    branchid bigint DEFAULT NULL,
    bookingid bigint DEFAULT NULL,
    currencyid bigint DEFAULT NULL,
    remarks text DEFAULT NULL,
    netamt double precision DEFAULT NULL,
    createdby bigint DEFAULT NULL,
    createddate text DEFAULT NULL,
    modifyby bigint DEFAULT NULL,
    modifydate text DEFAULT NULL,
    customval double precision DEFAULT NULL,
    amount double precision DEFAULT NULL,
    regeneratesignature boolean DEFAULT NULL,
    optype text DEFAULT NULL,
    INOUT invoiceid bigint DEFAULT NULL
)
RETURNS bigint LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'New' THEN
        INSERT INTO tbl_cargo_custom_invoice_hdr (invoiceno, invoicedate, companyid, branchid, bookingid, currencyid, remarks, netamt, createdby, createddate, modifyby, modifydate, customval, amount, regeneratesignature)
        VALUES (invoiceno, invoicedate, companyid, branchid, bookingid, currencyid, remarks, netamt, createdby, createddate, modifyby, modifydate, customval, amount, regeneratesignature)
        RETURNING tbl_cargo_custom_invoice_hdr.invoiceid INTO invoiceid;
    ELSIF optype = 'Delete' THEN
        DELETE FROM tbl_cargo_custom_invoice_ship s WHERE s.invoiceid = invoiceid;
        DELETE FROM tbl_cargo_custom_invoice_dtl d WHERE d.invoiceid = invoiceid;
        DELETE FROM tbl_cargo_custom_invoice_carton c WHERE c.invoiceid = invoiceid;
        DELETE FROM tbl_cargo_custom_invoice_hdr t WHERE t.invoiceid = invoiceid;
    ELSE
        UPDATE tbl_cargo_custom_invoice_hdr SET
            invoiceno = invoiceno,
            invoicedate = invoicedate,
            companyid = companyid,
            branchid = branchid,
            bookingid = bookingid,
            currencyid = currencyid,
            remarks = remarks,
            netamt = netamt,
            modifyby = modifyby,
            modifydate = modifydate,
            customval = customval,
            amount = amount,
            regeneratesignature = regeneratesignature
        WHERE tbl_cargo_custom_invoice_hdr.invoiceid = invoiceid;
        DELETE FROM tbl_cargo_custom_invoice_ship s WHERE s.invoiceid = invoiceid;
        DELETE FROM tbl_cargo_custom_invoice_dtl d WHERE d.invoiceid = invoiceid;
        DELETE FROM tbl_cargo_custom_invoice_carton c WHERE c.invoiceid = invoiceid;
    END IF;
END $$;

CREATE TABLE tbl_cargo_custom_invoice_ship (
    shipdtlid bigserial PRIMARY KEY,
    invoiceid bigint,
    originid bigint,
    destid bigint,
    precarriage text,
    terms text,
    marks text,
    pload text,
    pdischarge text,
    finaldest text,
    vessel text,
    noofpkgs text
);

-- TransactionService.CargoCustomInvoiceSave (shipment row; rows have no id of their own: the header's Edit and Delete clear them)
CREATE OR REPLACE FUNCTION usp_cargo_custominvoice_shipdtl_save(
    invoiceid bigint DEFAULT NULL,
    originid bigint DEFAULT NULL,
    destid bigint DEFAULT NULL,
    precarriage text DEFAULT NULL,
    terms text DEFAULT NULL,
    marks text DEFAULT NULL,
    pload text DEFAULT NULL,
    pdischarge text DEFAULT NULL,
    finaldest text DEFAULT NULL,
    vessel text DEFAULT NULL,
    noofpkgs text DEFAULT NULL,
    optype text DEFAULT NULL
)
RETURNS void LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype IS DISTINCT FROM 'Delete' THEN
        INSERT INTO tbl_cargo_custom_invoice_ship (invoiceid, originid, destid, precarriage, terms, marks, pload, pdischarge, finaldest, vessel, noofpkgs)
        VALUES (invoiceid, originid, destid, precarriage, terms, marks, pload, pdischarge, finaldest, vessel, noofpkgs);
    END IF;
END $$;

CREATE TABLE tbl_cargo_custom_invoice_dtl (
    invoicedtlid bigserial PRIMARY KEY,
    invoiceid bigint,
    goodsdesc text,
    hscode text,
    box text,
    qty double precision,
    unit text,
    rate double precision,
    amount double precision
);

-- TransactionService.CargoCustomInvoiceSave (goods rows; rows have no id of their own: the header's Edit and Delete clear them)
CREATE OR REPLACE FUNCTION usp_cargo_custominvoice_dtl_save(
    invoiceid bigint DEFAULT NULL,
    goodsdesc text DEFAULT NULL,
    hscode text DEFAULT NULL,
    box text DEFAULT NULL,
    qty double precision DEFAULT NULL,
    unit text DEFAULT NULL,
    rate double precision DEFAULT NULL,
    amount double precision DEFAULT NULL,
    optype text DEFAULT NULL
)
RETURNS void LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype IS DISTINCT FROM 'Delete' THEN
        INSERT INTO tbl_cargo_custom_invoice_dtl (invoiceid, goodsdesc, hscode, box, qty, unit, rate, amount)
        VALUES (invoiceid, goodsdesc, hscode, box, qty, unit, rate, amount);
    END IF;
END $$;

CREATE TABLE tbl_cargo_custom_invoice_carton (
    cartondtlid bigserial PRIMARY KEY,
    invoiceid bigint,
    boxno text,
    clength double precision,
    cwidth double precision,
    cheight double precision,
    cweight double precision,
    cubicweight double precision
);

-- TransactionService.CargoCustomInvoiceSave (carton rows; rows have no id of their own: the header's Edit and Delete clear them)
CREATE OR REPLACE FUNCTION usp_cargo_custominvoice_dtlcarton_save(
    invoiceid bigint DEFAULT NULL,
    boxno text DEFAULT NULL,
    clength double precision DEFAULT NULL,
    cwidth double precision DEFAULT NULL,
    cheight double precision DEFAULT NULL,
    cweight double precision DEFAULT NULL,
    cubicweight double precision DEFAULT NULL,
    optype text DEFAULT NULL
)
RETURNS void LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype IS DISTINCT FROM 'Delete' THEN
        INSERT INTO tbl_cargo_custom_invoice_carton (invoiceid, boxno, clength, cwidth, cheight, cweight, cubicweight)
        VALUES (invoiceid, boxno, clength, cwidth, cheight, cweight, cubicweight);
    END IF;
END $$;

-- ===== CargoSalesBillSave =====

CREATE TABLE tbl_cargo_sales_bill_hdr (
    salesbillid bigserial PRIMARY KEY,
    salesbillno bigint,
    salesbilldate text,
    companyid bigint,
    customerid bigint,
    billperiod text,
    fromdate text,
    todate text,
    remarks text,
    gross numeric,
    remoteareacharge numeric,
    commercialcharge numeric,
    addcorrectcharge numeric,
    fualamt numeric,
    securitycharge numeric,
    discper numeric,
    discamt numeric,
    staxper numeric,
    staxamt numeric,
    domesticper numeric,
    domesticamt numeric,
    esscharge numeric,
    nonstandard numeric,
    netextracharges numeric,
    addcorrectdetail text,
    netamt numeric,
    financialyear text,
    branchid bigint,
    currencyid bigint,
    createdby bigint,
    createddate text,
    modifyby bigint,
    modifydate text
);

-- TransactionService.CargoSalesBillSave
CREATE OR REPLACE FUNCTION usp_cargosalesbillhdrsave(
    salesbillno bigint DEFAULT NULL,
    salesbilldate text DEFAULT NULL,
    companyid bigint DEFAULT NULL,
    customerid bigint DEFAULT NULL,
    billperiod text DEFAULT NULL,
    fromdate text DEFAULT NULL,
    todate text DEFAULT NULL,
    remarks text DEFAULT NULL,
    gross numeric DEFAULT NULL,
    remoteareacharge numeric DEFAULT NULL,
    commercialcharge numeric DEFAULT NULL,
    addcorrectcharge numeric DEFAULT NULL,
    fualamt numeric DEFAULT NULL,
    securitycharge numeric DEFAULT NULL,
    discper numeric DEFAULT NULL,
    discamt numeric DEFAULT NULL,
    staxper numeric DEFAULT NULL,
    staxamt numeric DEFAULT NULL,
    domesticper numeric DEFAULT NULL,
    domesticamt numeric DEFAULT NULL,
    esscharge numeric DEFAULT NULL,
    nonstandard numeric DEFAULT NULL,
    netextracharges numeric DEFAULT NULL,
    addcorrectdetail text DEFAULT NULL,
    netamt numeric DEFAULT NULL,
    financialyear text DEFAULT NULL,
    branchid bigint DEFAULT NULL,
    currencyid bigint DEFAULT NULL,
    createdby bigint DEFAULT NULL,
    createddate text DEFAULT NULL,
    modifyby bigint DEFAULT NULL,
    modifydate text DEFAULT NULL,
    optype text DEFAULT NULL,
    INOUT salesbillid bigint DEFAULT NULL
)
RETURNS bigint LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'New' THEN
        INSERT INTO tbl_cargo_sales_bill_hdr (salesbillno, salesbilldate, companyid, customerid, billperiod, fromdate, todate, remarks, gross, remoteareacharge, commercialcharge, addcorrectcharge, fualamt, securitycharge, discper, discamt, staxper, staxamt, domesticper, domesticamt, esscharge, nonstandard, netextracharges, addcorrectdetail, netamt, financialyear, branchid, currencyid, createdby, createddate, modifyby, modifydate)
        VALUES (salesbillno, salesbilldate, companyid, customerid, billperiod, fromdate, todate, remarks, gross, remoteareacharge, commercialcharge, addcorrectcharge, fualamt, securitycharge, discper, discamt, staxper, staxamt, domesticper, domesticamt, esscharge, nonstandard, netextracharges, addcorrectdetail, netamt, financialyear, branchid, currencyid, createdby, createddate, modifyby, modifydate)
        RETURNING tbl_cargo_sales_bill_hdr.salesbillid INTO salesbillid;
    ELSIF optype = 'Delete' THEN
        DELETE FROM tbl_cargo_sales_bill_dtl d WHERE d.salesbillid = salesbillid;
        DELETE FROM tbl_cargo_sales_bill_hdr t WHERE t.salesbillid = salesbillid;
    ELSE
        UPDATE tbl_cargo_sales_bill_hdr SET
            salesbillno = salesbillno,
            salesbilldate = salesbilldate,
            companyid = companyid,
            customerid = customerid,
            billperiod = billperiod,
            fromdate = fromdate,
            todate = todate,
            remarks = remarks,
            gross = gross,
            remoteareacharge = remoteareacharge,
            commercialcharge = commercialcharge,
            addcorrectcharge = addcorrectcharge,
            fualamt = fualamt,
            securitycharge = securitycharge,
            discper = discper,
            discamt = discamt,
            staxper = staxper,
            staxamt = staxamt,
            domesticper = domesticper,
            domesticamt = domesticamt,
            esscharge = esscharge,
            nonstandard = nonstandard,
            netextracharges = netextracharges,
            addcorrectdetail = addcorrectdetail,
            netamt = netamt,
            financialyear = financialyear,
            branchid = branchid,
            currencyid = currencyid,
            modifyby = modifyby,
            modifydate = modifydate
        WHERE tbl_cargo_sales_bill_hdr.salesbillid = salesbillid;
    END IF;
END $$;

CREATE TABLE tbl_cargo_sales_bill_dtl (
    salesbilldtlid bigserial PRIMARY KEY,
    salesbillid bigint,
    shipperid bigint,
    bookorderid bigint
);

-- TransactionService.CargoSalesBillSave
CREATE OR REPLACE FUNCTION usp_cargosalesbilldtlsave(
    salesbillid bigint DEFAULT NULL,
    shipperid bigint DEFAULT NULL,
    bookorderid bigint DEFAULT NULL,
    salesbilldtlid text DEFAULT NULL,
    optype text DEFAULT NULL
)
RETURNS void LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'New' THEN
        INSERT INTO tbl_cargo_sales_bill_dtl (salesbillid, shipperid, bookorderid)
        VALUES (salesbillid, shipperid, bookorderid);
    ELSIF optype = 'Delete' THEN
        DELETE FROM tbl_cargo_sales_bill_dtl t WHERE t.salesbilldtlid = NULLIF(salesbilldtlid, '')::bigint;
    ELSE
        UPDATE tbl_cargo_sales_bill_dtl SET
            salesbillid = salesbillid,
            shipperid = shipperid,
            bookorderid = bookorderid
        WHERE tbl_cargo_sales_bill_dtl.salesbilldtlid = NULLIF(salesbilldtlid, '')::bigint;
    END IF;
END $$;

-- ===== CourierCargoDebitNoteSave =====

CREATE TABLE tbl_debit_note_hdr (
    debitid bigserial PRIMARY KEY,
    debitno bigint,
    debitdate text,
    ledgerid bigint,
    remarks text,
    financialyear text,
    companyid text,
    branchid text,
    createdby bigint,
    createddate text,
    modifyby bigint,
    modifydate text,
    debitfrom text,
    totalamount double precision
);

-- TransactionService.CourierCargoDebitNoteSave
CREATE OR REPLACE FUNCTION usp_debitnotehdrsave(
    debitno bigint DEFAULT NULL,
    debitdate text DEFAULT NULL,
    ledgerid bigint DEFAULT NULL,
    remarks text DEFAULT NULL,
    financialyear text DEFAULT NULL,
    companyid text DEFAULT NULL,
    branchid text DEFAULT NULL,
    createdby bigint DEFAULT NULL,
    createddate text DEFAULT NULL,
    modifyby bigint DEFAULT NULL,
    modifydate text DEFAULT NULL,
    debitfrom text DEFAULT NULL,
    totalamount double precision DEFAULT NULL,
    optype text DEFAULT NULL,
    INOUT debitid bigint DEFAULT NULL
)
RETURNS bigint LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'New' THEN
        INSERT INTO tbl_debit_note_hdr (debitno, debitdate, ledgerid, remarks, financialyear, companyid, branchid, createdby, createddate, modifyby, modifydate, debitfrom, totalamount)
        VALUES (debitno, debitdate, ledgerid, remarks, financialyear, companyid, branchid, createdby, createddate, modifyby, modifydate, debitfrom, totalamount)
        RETURNING tbl_debit_note_hdr.debitid INTO debitid;
    ELSIF optype = 'Delete' THEN
        DELETE FROM tbl_debit_note_dtl d WHERE d.debitid = debitid;
        DELETE FROM tbl_debit_note_hdr t WHERE t.debitid = debitid;
    ELSE
        UPDATE tbl_debit_note_hdr SET
            debitno = debitno,
            debitdate = debitdate,
            ledgerid = ledgerid,
            remarks = remarks,
            financialyear = financialyear,
            companyid = companyid,
            branchid = branchid,
            modifyby = modifyby,
            modifydate = modifydate,
            debitfrom = debitfrom,
            totalamount = totalamount
        WHERE tbl_debit_note_hdr.debitid = debitid;
    END IF;
END $$;

CREATE TABLE tbl_debit_note_dtl (
    debitdtlid bigserial PRIMARY KEY,
    debitid bigint,
    billno bigint,
    billdate text,
    billamt double precision,
    paidamt double precision,
    debitamt double precision,
    purchasebillid bigint,
    reason text,
    debitfrom text
);

-- TransactionService.CourierCargoDebitNoteSave
CREATE OR REPLACE FUNCTION usp_debitdtlsave(
    debitid bigint DEFAULT NULL,
    billno bigint DEFAULT NULL,
    billdate text DEFAULT NULL,
    billamt double precision DEFAULT NULL,
    paidamt double precision DEFAULT NULL,
    debitamt double precision DEFAULT NULL,
    purchasebillid bigint DEFAULT NULL,
    reason text DEFAULT NULL,
    debitfrom text DEFAULT NULL,
    debitdtlid bigint DEFAULT NULL,
    optype text DEFAULT NULL
)
RETURNS void LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'New' THEN
        INSERT INTO tbl_debit_note_dtl (debitid, billno, billdate, billamt, paidamt, debitamt, purchasebillid, reason, debitfrom)
        VALUES (debitid, billno, billdate, billamt, paidamt, debitamt, purchasebillid, reason, debitfrom);
    ELSIF optype = 'Delete' THEN
        DELETE FROM tbl_debit_note_dtl t WHERE t.debitdtlid = debitdtlid;
    ELSE
        UPDATE tbl_debit_note_dtl SET
            debitid = debitid,
            billno = billno,
            billdate = billdate,
            billamt = billamt,
            paidamt = paidamt,
            debitamt = debitamt,
            purchasebillid = purchasebillid,
            reason = reason,
            debitfrom = debitfrom
        WHERE tbl_debit_note_dtl.debitdtlid = debitdtlid;
    END IF;
END $$;

-- ===== PurchaseBillSave =====

CREATE TABLE tbl_purchase_bill_hdr (
    purchaseid bigserial PRIMARY KEY,
    purchaseinvno text,
    purchaseinvdate text,
    pono bigint,
    podate text,
    companyid bigint,
    shipperid bigint,
    billperiod text,
    fromdate text,
    todate text,
    remarks text,
    gross numeric,
    remoteareacharge numeric,
    commercialcharge numeric,
    addcorrectcharge numeric,
    fualamt numeric,
    securitycharge numeric,
    discper numeric,
    discamt numeric,
    staxper numeric,
    staxamt numeric,
    domesticper numeric,
    domesticamt numeric,
    esscharge numeric,
    nonstandard numeric,
    netextracharges numeric,
    branchid bigint,
    addcorrectdetail text,
    netamt numeric,
    financialyear text,
    createdby bigint,
    createddate text,
    modifyby bigint,
    modifydate text,
    manifestid bigint,
    zoneid bigint,
    totactwt numeric,
    clrrate numeric,
    scnrate numeric,
    airrate numeric,
    delrate numeric,
    clrothchg numeric,
    scnothchg numeric,
    airothchg numeric,
    delothchg numeric,
    clrtaxper numeric,
    scntaxper numeric,
    airtaxper numeric,
    deltaxper numeric,
    clrtaxamt numeric,
    scntaxamt numeric,
    airtaxamt numeric,
    deltaxamt numeric,
    clrsplitamt numeric,
    scnsplitamt numeric,
    airsplitamt numeric,
    delsplitamt numeric,
    totoverwtamt numeric
);

-- TransactionService.PurchaseBillSave
CREATE OR REPLACE FUNCTION usp_purchasebillhdrsave(
    purchaseinvno text DEFAULT NULL,
    purchaseinvdate text DEFAULT NULL,
    pono bigint DEFAULT NULL,
    podate text DEFAULT NULL,
    companyid bigint DEFAULT NULL,
    shipperid bigint DEFAULT NULL,
    billperiod text DEFAULT NULL,
    fromdate text DEFAULT NULL,
    todate text DEFAULT NULL,
    remarks text DEFAULT NULL,
    gross numeric DEFAULT NULL,
    remoteareacharge numeric DEFAULT NULL,
    commercialcharge numeric DEFAULT NULL,
    addcorrectcharge numeric DEFAULT NULL,
    fualamt numeric DEFAULT NULL,
    securitycharge numeric DEFAULT NULL,
    discper numeric DEFAULT NULL,
    discamt numeric DEFAULT NULL,
    staxper numeric DEFAULT NULL,
    staxamt numeric DEFAULT NULL,
    domesticper numeric DEFAULT NULL,
    domesticamt numeric DEFAULT NULL,
    esscharge numeric DEFAULT NULL,
    nonstandard numeric DEFAULT NULL,
    netextracharges numeric DEFAULT NULL,
    branchid bigint DEFAULT NULL,
    addcorrectdetail text DEFAULT NULL,
    netamt numeric DEFAULT NULL,
    financialyear text DEFAULT NULL,
    createdby bigint DEFAULT NULL,
    createddate text DEFAULT NULL,
    modifyby bigint DEFAULT NULL,
    modifydate text DEFAULT NULL,
    manifestid bigint DEFAULT NULL,
    zoneid bigint DEFAULT NULL,
    totactwt numeric DEFAULT NULL,
    clrrate numeric DEFAULT NULL,
    scnrate numeric DEFAULT NULL,
    airrate numeric DEFAULT NULL,
    delrate numeric DEFAULT NULL,
    clrothchg numeric DEFAULT NULL,
    scnothchg numeric DEFAULT NULL,
    airothchg numeric DEFAULT NULL,
    delothchg numeric DEFAULT NULL,
    clrtaxper numeric DEFAULT NULL,
    scntaxper numeric DEFAULT NULL,
    airtaxper numeric DEFAULT NULL,
    deltaxper numeric DEFAULT NULL,
    clrtaxamt numeric DEFAULT NULL,
    scntaxamt numeric DEFAULT NULL,
    airtaxamt numeric DEFAULT NULL,
    deltaxamt numeric DEFAULT NULL,
    clrsplitamt numeric DEFAULT NULL,
    scnsplitamt numeric DEFAULT NULL,
    airsplitamt numeric DEFAULT NULL,
    delsplitamt numeric DEFAULT NULL,
    totoverwtamt numeric DEFAULT NULL,
    optype text DEFAULT NULL,
    INOUT purchaseid bigint DEFAULT NULL
)
RETURNS bigint LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'New' THEN
        INSERT INTO tbl_purchase_bill_hdr (purchaseinvno, purchaseinvdate, pono, podate, companyid, shipperid, billperiod, fromdate, todate, remarks, gross, remoteareacharge, commercialcharge, addcorrectcharge, fualamt, securitycharge, discper, discamt, staxper, staxamt, domesticper, domesticamt, esscharge, nonstandard, netextracharges, branchid, addcorrectdetail, netamt, financialyear, createdby, createddate, modifyby, modifydate, manifestid, zoneid, totactwt, clrrate, scnrate, airrate, delrate, clrothchg, scnothchg, airothchg, delothchg, clrtaxper, scntaxper, airtaxper, deltaxper, clrtaxamt, scntaxamt, airtaxamt, deltaxamt, clrsplitamt, scnsplitamt, airsplitamt, delsplitamt, totoverwtamt)
        VALUES (purchaseinvno, purchaseinvdate, pono, podate, companyid, shipperid, billperiod, fromdate, todate, remarks, gross, remoteareacharge, commercialcharge, addcorrectcharge, fualamt, securitycharge, discper, discamt, staxper, staxamt, domesticper, domesticamt, esscharge, nonstandard, netextracharges, branchid, addcorrectdetail, netamt, financialyear, createdby, createddate, modifyby, modifydate, manifestid, zoneid, totactwt, clrrate, scnrate, airrate, delrate, clrothchg, scnothchg, airothchg, delothchg, clrtaxper, scntaxper, airtaxper, deltaxper, clrtaxamt, scntaxamt, airtaxamt, deltaxamt, clrsplitamt, scnsplitamt, airsplitamt, delsplitamt, totoverwtamt)
        RETURNING tbl_purchase_bill_hdr.purchaseid INTO purchaseid;
    ELSIF optype = 'Delete' THEN
        DELETE FROM tbl_purchase_bill_dtl d WHERE d.purchaseid = purchaseid;
        DELETE FROM tbl_purchase_bill_hdr t WHERE t.purchaseid = purchaseid;
    ELSE
        UPDATE tbl_purchase_bill_hdr SET
            purchaseinvno = purchaseinvno,
            purchaseinvdate = purchaseinvdate,
            pono = pono,
            podate = podate,
            companyid = companyid,
            shipperid = shipperid,
            billperiod = billperiod,
            fromdate = fromdate,
            todate = todate,
            remarks = remarks,
            gross = gross,
            remoteareacharge = remoteareacharge,
            commercialcharge = commercialcharge,
            addcorrectcharge = addcorrectcharge,
            fualamt = fualamt,
            securitycharge = securitycharge,
            discper = discper,
            discamt = discamt,
            staxper = staxper,
            staxamt = staxamt,
            domesticper = domesticper,
            domesticamt = domesticamt,
            esscharge = esscharge,
            nonstandard = nonstandard,
            netextracharges = netextracharges,
            branchid = branchid,
            addcorrectdetail = addcorrectdetail,
            netamt = netamt,
            financialyear = financialyear,
            modifyby = modifyby,
            modifydate = modifydate,
            manifestid = manifestid,
            zoneid = zoneid,
            totactwt = totactwt,
            clrrate = clrrate,
            scnrate = scnrate,
            airrate = airrate,
            delrate = delrate,
            clrothchg = clrothchg,
            scnothchg = scnothchg,
            airothchg = airothchg,
            delothchg = delothchg,
            clrtaxper = clrtaxper,
            scntaxper = scntaxper,
            airtaxper = airtaxper,
            deltaxper = deltaxper,
            clrtaxamt = clrtaxamt,
            scntaxamt = scntaxamt,
            airtaxamt = airtaxamt,
            deltaxamt = deltaxamt,
            clrsplitamt = clrsplitamt,
            scnsplitamt = scnsplitamt,
            airsplitamt = airsplitamt,
            delsplitamt = delsplitamt,
            totoverwtamt = totoverwtamt
        WHERE tbl_purchase_bill_hdr.purchaseid = purchaseid;
    END IF;
END $$;

CREATE TABLE tbl_purchase_bill_dtl (
    purchasedtlid bigserial PRIMARY KEY,
    purchaseid bigint,
    shipperid bigint,
    bookorderid bigint,
    dtldate text,
    awbno text,
    countryid bigint,
    doctype text,
    weight double precision,
    fuelper double precision,
    amount double precision,
    essamt double precision,
    fper double precision,
    oversizecharge double precision,
    remotecharge double precision,
    source text,
    extracharges double precision,
    noofpkg bigint,
    commercial double precision,
    security double precision,
    correction double precision,
    disamt double precision,
    overwtchg double precision
);

-- TransactionService.PurchaseBillSave
CREATE OR REPLACE FUNCTION usp_purchasebilldtlsave(
    purchaseid bigint DEFAULT NULL,
    shipperid bigint DEFAULT NULL,
    bookorderid bigint DEFAULT NULL,
    dtldate text DEFAULT NULL,
    awbno text DEFAULT NULL,
    countryid bigint DEFAULT NULL,
    doctype text DEFAULT NULL,
    weight double precision DEFAULT NULL,
    fuelper double precision DEFAULT NULL,
    amount double precision DEFAULT NULL,
    essamt double precision DEFAULT NULL,
    fper double precision DEFAULT NULL,
    oversizecharge double precision DEFAULT NULL,
    remotecharge double precision DEFAULT NULL,
    source text DEFAULT NULL,
    extracharges double precision DEFAULT NULL,
    noofpkg bigint DEFAULT NULL,
    commercial double precision DEFAULT NULL,
    security double precision DEFAULT NULL,
    correction double precision DEFAULT NULL,
    disamt double precision DEFAULT NULL,
    overwtchg double precision DEFAULT NULL,
    purchasedtlid text DEFAULT NULL,
    optype text DEFAULT NULL
)
RETURNS void LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'New' THEN
        INSERT INTO tbl_purchase_bill_dtl (purchaseid, shipperid, bookorderid, dtldate, awbno, countryid, doctype, weight, fuelper, amount, essamt, fper, oversizecharge, remotecharge, source, extracharges, noofpkg, commercial, security, correction, disamt, overwtchg)
        VALUES (purchaseid, shipperid, bookorderid, dtldate, awbno, countryid, doctype, weight, fuelper, amount, essamt, fper, oversizecharge, remotecharge, source, extracharges, noofpkg, commercial, security, correction, disamt, overwtchg);
    ELSIF optype = 'Delete' THEN
        DELETE FROM tbl_purchase_bill_dtl t WHERE t.purchasedtlid = NULLIF(purchasedtlid, '')::bigint;
    ELSE
        UPDATE tbl_purchase_bill_dtl SET
            purchaseid = purchaseid,
            shipperid = shipperid,
            bookorderid = bookorderid,
            dtldate = dtldate,
            awbno = awbno,
            countryid = countryid,
            doctype = doctype,
            weight = weight,
            fuelper = fuelper,
            amount = amount,
            essamt = essamt,
            fper = fper,
            oversizecharge = oversizecharge,
            remotecharge = remotecharge,
            source = source,
            extracharges = extracharges,
            noofpkg = noofpkg,
            commercial = commercial,
            security = security,
            correction = correction,
            disamt = disamt,
            overwtchg = overwtchg
        WHERE tbl_purchase_bill_dtl.purchasedtlid = NULLIF(purchasedtlid, '')::bigint;
    END IF;
END $$;

-- Group G: Transactions, part 2 (TransactionService.5 … .12.asmx.cs)
-- Dates and strings the C# sends with .ToString() are text; Convert.ToInt64/32/16 values bigint;
-- Convert.ToDouble/ToDecimal and SimulateVal.Val values numeric.
-- Details without an id of their own: the header's Edit and Delete remove the header's detail rows and the
-- detail procedure inserts each row again (a row whose OpType is Delete is not inserted).
-- Details with an id (cargo booking detail, bag number detail): insert on New (or no id), update by id, delete on Delete.

DROP FUNCTION IF EXISTS usp_buying_selling_curr_hdr_save;
DROP FUNCTION IF EXISTS usp_buying_selling_curr_dtl_save;
DROP FUNCTION IF EXISTS usp_selling_curr_hdr_save;
DROP FUNCTION IF EXISTS usp_selling_curr_dtl_save;
DROP FUNCTION IF EXISTS usp_paymenthdrsave;
DROP FUNCTION IF EXISTS usp_paymentdtlsave;
DROP FUNCTION IF EXISTS usp_accbillreceipthdrsave;
DROP FUNCTION IF EXISTS usp_accbillreceiptdtlsave;
DROP FUNCTION IF EXISTS usp_cargobookingorder_save;
DROP FUNCTION IF EXISTS usp_booking_dtl_save;
DROP FUNCTION IF EXISTS usp_bookinggood_dtl_save;
DROP FUNCTION IF EXISTS usp_invoicehdr_save;
DROP FUNCTION IF EXISTS usp_invoicedtlship_save;
DROP FUNCTION IF EXISTS usp_invoicedtlsave;
DROP FUNCTION IF EXISTS usp_invoicedtlcarton_save;
DROP FUNCTION IF EXISTS uspcargoinvoicehdrsave;
DROP FUNCTION IF EXISTS uspcargoinvoicedtlsave;
DROP FUNCTION IF EXISTS usp_cargomanifest_hdr_save;
DROP FUNCTION IF EXISTS usp_cargomanifest_dtl_save;
DROP FUNCTION IF EXISTS usp_cargomanifesttracking;
DROP FUNCTION IF EXISTS usp_couriermanifest_hdr_save;
DROP FUNCTION IF EXISTS usp_couriermanifest_dtl_save;
DROP FUNCTION IF EXISTS usp_couriermanifesttracking;
DROP FUNCTION IF EXISTS usp_cargopackinglist_save;
DROP FUNCTION IF EXISTS usp_cargopackinglistdtl_save;
DROP FUNCTION IF EXISTS usp_booking_tracking_hdr;
DROP FUNCTION IF EXISTS usptblcargopurchasehdrsave;
DROP FUNCTION IF EXISTS usptblcargopurchasedtlsave;
DROP FUNCTION IF EXISTS usp_travelpurchasebillhdr_save;
DROP FUNCTION IF EXISTS usp_tbltravelpurchasebilldtl_save;
DROP FUNCTION IF EXISTS usp_destclearance_hdrsave;
DROP FUNCTION IF EXISTS usp_journalhdrsave;
DROP FUNCTION IF EXISTS usp_journaldtlsave;
DROP FUNCTION IF EXISTS usp_cargobooking_hdr_save;
DROP FUNCTION IF EXISTS usp_cargobooking_dtl_save;
DROP FUNCTION IF EXISTS usp_cargobookingtracking;
DROP FUNCTION IF EXISTS usp_cargo_bnumberupdate;
DROP FUNCTION IF EXISTS usp_courierprebooking_hdr_save;
DROP FUNCTION IF EXISTS usp_cargoprebooking_hdr_save;
DROP FUNCTION IF EXISTS usp_bagnumberhdrsave;
DROP FUNCTION IF EXISTS usp_bagnumberdtlsave;

DROP TABLE IF EXISTS tbl_forex_purchase_hdr, tbl_forex_purchase_dtl, tbl_forex_sell_hdr, tbl_forex_sell_dtl,
  tbl_acc_payment_hdr, tbl_acc_payment_dtl, tbl_acc_receipt_hdr, tbl_acc_receipt_dtl,
  tbl_cargo_booking_hdr, tbl_cargo_booking_dtl, tbl_cargo_booking_goods, tbl_cargo_booking_tracking,
  tbl_booking_invoice_hdr, tbl_booking_invoice_ship, tbl_booking_invoice_dtl, tbl_booking_invoice_carton,
  tbl_cargo_invoice_hdr, tbl_cargo_invoice_dtl,
  tbl_cargo_manifest_hdr, tbl_cargo_manifest_dtl, tbl_cargo_manifest_tracking,
  tbl_courier_manifest_hdr, tbl_courier_manifest_dtl, tbl_courier_manifest_tracking,
  tbl_cargo_packinglist_hdr, tbl_cargo_packinglist_dtl, tbl_booking_manifest_tracking,
  tbl_cargo_purchase_hdr, tbl_cargo_purchase_dtl, tbl_travel_purchase_bill_hdr, tbl_travel_purchase_bill_dtl,
  tbl_dest_clearance_hdr, tbl_journal_hdr, tbl_journal_dtl,
  tbl_courier_prebooking_hdr, tbl_cargo_prebooking_hdr, tbl_bag_number_hdr, tbl_bag_number_dtl CASCADE;

------------------------------------------------------------------------------------------------------------
-- Tables
------------------------------------------------------------------------------------------------------------
CREATE TABLE tbl_forex_purchase_hdr (
  voucherid bigserial PRIMARY KEY, voucherno bigint, voucherdate text, companyid bigint, branchid bigint,
  financialyear text, createdby bigint, createddate text, modifyby bigint, modifydate text);
CREATE TABLE tbl_forex_purchase_dtl (
  voucherdtlid bigserial PRIMARY KEY, voucherid bigint, partyname text, customerid text, contactno text,
  currency_id bigint, currencyvalue numeric, buyingrate numeric, buyingamount numeric, throughbank bigint,
  source_id bigint, idproof text, openingstock text);

CREATE TABLE tbl_forex_sell_hdr (
  sellid bigserial PRIMARY KEY, sellno bigint, selldate text, companyid bigint, branchid bigint,
  financialyear text, createdby bigint, createddate text, modifyby bigint, modifydate text);
CREATE TABLE tbl_forex_sell_dtl (
  selldtlid bigserial PRIMARY KEY, sellid bigint, partyname text, customerid bigint, contactno text,
  currency_id bigint, currencyvalue numeric, purrate numeric, sellingrate numeric, sellingamount numeric,
  throughbank bigint, source_id bigint, idproof text, notsale text);

CREATE TABLE tbl_acc_payment_hdr (
  paymentid bigserial PRIMARY KEY, paymentno bigint, paymentdate text, postingdate text, paymentto text,
  bankid text, totalamt numeric, narration text, companyid bigint, branchid bigint, createdby bigint,
  createddate text, modifyby bigint, modifydate text, financialyear text);
CREATE TABLE tbl_acc_payment_dtl (
  paymentdtlid bigserial PRIMARY KEY, paymentid bigint, receiptfrom text, billref text, particulars text,
  ledgerid bigint, shipperid bigint, voucharid bigint, amount numeric);

CREATE TABLE tbl_acc_receipt_hdr (
  recpid bigserial PRIMARY KEY, recpno bigint, recpdate text, postingdate text, receiptfrom text, paymode text,
  bankid text, totalamount numeric, narration text, companyid bigint, branchid bigint, createdby bigint,
  createddate text, modifyby bigint, modifydate text, financialyear text);
CREATE TABLE tbl_acc_receipt_dtl (
  recpdtlid bigserial PRIMARY KEY, recpid bigint, receiptfrom text, billrefer text, voucherid bigint,
  ledgerid bigint, particulars text, amount numeric, billtype text, shipperid bigint);

-- Cargo booking: one header/detail/goods table for both CargoBookingOrderSave (old) and CargoBookingOrderSave_New.
CREATE TABLE tbl_cargo_booking_hdr (
  bookorderid bigserial PRIMARY KEY, bookorderno bigint, bookdate text, companyid bigint, branchid bigint,
  customerid bigint, shipperlinerid bigint, countryid bigint, shipmode text, salesexcutiveid bigint,
  createdby bigint, createdon text, modifiedby bigint, modifiedon text, bnumber text,
  -- CargoBookingOrderSave
  awbno text, awbdate text, changedawbno text, changedawbdate text, zoneid bigint, doctype text,
  acweight numeric, acamount numeric, billweight numeric, billamount numeric, paymode text, approved text,
  approveddate text, approvedby bigint, consigneename text, address text, add2 text, contactno text, city text,
  sendername text, senderadd1 text, senderadd2 text, sendercontactno text, sendercity text,
  extracharges numeric, profitmargin numeric, noofpkg numeric, currencyid numeric, remark text, source text,
  finnancialyear text, senderadd3 text, sendercountry text, senderemail text, receiveradd3 text,
  receivercountry text, receiveremail text,
  -- CargoBookingOrderSave_New
  prebookorderid bigint, sourceid bigint, totalcbm numeric, totalweight numeric, noofbox numeric,
  basicamount numeric, pickupmiles numeric, pickupcharges numeric, packingcharges numeric, profitamount numeric,
  payableamount numeric, pickupreqd text, pickupbranchid bigint, pickupaddress text, pickupdate text,
  pickuptime text, parcelcollected text, sname text, sadd1 text, sadd2 text, scity text, scountry text,
  scontactno text, semailid text, rname text, radd1 text, radd2 text, rcity text, rcountry text,
  rcontactno text, remailid text, fiscalyear text, postalcode text, sadd3 text, senstateid bigint,
  senpincode text, radd3 text, recstateid bigint, recpincode text, sencountryid bigint, reccountryid bigint,
  online_cargo_id bigint, altersenno text, alterrecno text, idcardtype integer, idcardno text,
  idcardtypebackimage integer, idcardnobackimage text, nic_no text);
CREATE TABLE tbl_cargo_booking_dtl (
  bookdtlid bigserial PRIMARY KEY, bookorderid bigint, slno bigint, ismanifested text,
  -- USP_BOOKING_DTL_SAVE
  boxes text, qtyinpcs numeric, cartonl numeric, cartonw numeric, cartonh numeric, cubic numeric,
  grwt numeric, particulars text,
  -- USP_CargoBooking_Dtl_Save
  boxselect text, cboxtypeid bigint, cboxtype text, cboxsizeid bigint, cboxsize text, cboxlength numeric,
  cboxwidth numeric, cboxheight numeric, dimension text, noofbox bigint, qty numeric, cbcm numeric,
  cbm numeric, actweight numeric, billweight numeric, rateper text, rate numeric, duty numeric,
  profit numeric, amount numeric, gooddescription text, online_cargo_dtl_id bigint, bagdtlid bigint);
CREATE TABLE tbl_cargo_booking_goods (
  bookgoodid bigserial PRIMARY KEY, bookorderid bigint, goodsid bigint, sel text, slno bigint,
  quantity numeric, rate numeric, uomid bigint, online_cargo_goodsdtl_id bigint);
CREATE TABLE tbl_cargo_booking_tracking (
  booktrackid bigserial PRIMARY KEY, bookorderid bigint, booking_dtl_id bigint, booktrackdate text,
  booktracktime text, updatedon text, updatedby bigint);

CREATE TABLE tbl_booking_invoice_hdr (
  invoiceid bigserial PRIMARY KEY, invoiceno bigint, invoicedate text, companyid bigint, branchid bigint,
  bookingid bigint, currencyid bigint, remarks text, netamt numeric, createdby bigint, createddate text,
  modifyby bigint, modifydate text, customval numeric, amount numeric);
CREATE TABLE tbl_booking_invoice_ship (
  invoiceshipid bigserial PRIMARY KEY, invoiceid bigint, originid bigint, destid bigint, precarriage text,
  terms text, marks text, pload text, pdischarge text, finaldest text, vessel text, noofpkgs text);
CREATE TABLE tbl_booking_invoice_dtl (
  invoicedtlid bigserial PRIMARY KEY, invoiceid bigint, goodsdesc text, hscode text, box text, qty numeric,
  unit text, rate numeric, amount numeric);
CREATE TABLE tbl_booking_invoice_carton (
  invoicecartonid bigserial PRIMARY KEY, invoiceid bigint, boxno text, clength numeric, cwidth numeric,
  cheight numeric, cweight numeric, cubicweight numeric);

CREATE TABLE tbl_cargo_invoice_hdr (
  invoiceid bigserial PRIMARY KEY, invoiceno bigint, invoicedate text, companyid bigint, branchid bigint,
  agentid bigint, mawbno text, mawbdate text, currencyid bigint, remarks text, netamt numeric,
  countryoforigin bigint, countryofdestination bigint, precarriageby text, termsofdelivery text,
  marksandcontainerno text, noandkindofpackages text, portofloading text, portofdischarge text,
  finaldestination text, vesselno text, placeofreceipt text, financialyear text, createdby bigint,
  createddate text, modifyby bigint, modifydate text, sname text, add1 text, add2 text, city text,
  zipcode text, iecode text, mobileno text);
CREATE TABLE tbl_cargo_invoice_dtl (
  invoicedtlid bigserial PRIMARY KEY, invoiceid bigint, bookingid bigint, slno bigint, boxes text,
  goodsid bigint, unit text, rate numeric, amount numeric);

CREATE TABLE tbl_cargo_manifest_hdr (
  manifestid bigserial PRIMARY KEY, manifestno bigint, manifestdate text, vesselno text, vesseldate text,
  agentid bigint, shipmode text, shipmentdate text, destcountryid bigint, estarrivaldate text,
  company_id bigint, branch_id bigint, remarks text, createdby bigint, createddate text, modifiedby bigint,
  modifieddate text, financialyear text, closed text, isfinalised text, totclrrate numeric,
  containerid bigint REFERENCES tbl_container (containerid), whrate numeric, slrate numeric);
CREATE TABLE tbl_cargo_manifest_dtl (
  manifestdtlid bigserial PRIMARY KEY, manifestid bigint, bookingid bigint, bookingdtl_id bigint,
  clrrate numeric);
CREATE TABLE tbl_cargo_manifest_tracking (
  booktrackid bigserial PRIMARY KEY, manifestid bigint, bookorderid bigint, booking_dtl_id bigint,
  booktrackdate text, booktracktime text, updatedon text, updatedby bigint);

CREATE TABLE tbl_courier_manifest_hdr (
  manifestid bigserial PRIMARY KEY, manifestno bigint, manifestdate text, vesselno text, vesseldate text,
  agentid bigint, shipmode text, shipmentdate text, destcountryid bigint, estarrivaldate text,
  company_id bigint, branch_id bigint, remarks text, createdby bigint, createddate text, modifiedby bigint,
  modifieddate text, financialyear text, closed text, isfinalised text, totactwt numeric);
CREATE TABLE tbl_courier_manifest_dtl (
  manifestdtlid bigserial PRIMARY KEY, manifestid bigint, bookingid bigint, bookingdtl_id bigint,
  actwt numeric);
CREATE TABLE tbl_courier_manifest_tracking (
  booktrackid bigserial PRIMARY KEY, manifestid bigint, bookorderid bigint, booking_dtl_id bigint,
  booktrackdate text, booktracktime text, updatedon text, updatedby bigint);

CREATE TABLE tbl_cargo_packinglist_hdr (
  packinglistid bigserial PRIMARY KEY, packinglistno bigint, packinglistdate text, companyid bigint,
  branchid bigint, agentid bigint, invoiceid bigint, remark text, totalqty numeric, finnancialyear text,
  createdby bigint, createddate text, modifiedby bigint, modifieddate text);
CREATE TABLE tbl_cargo_packinglist_dtl (
  packinglistdtlid bigserial PRIMARY KEY, packinglistid bigint, bookingid bigint, boxno bigint,
  bookingbox text, goodsid bigint, unit text, quantity numeric, slno bigint);

CREATE TABLE tbl_booking_manifest_tracking (
  booktrackid bigserial PRIMARY KEY, booktrackdate text, booktracktime text, manifestid bigint, remarks text,
  trackid bigint, bookorderid bigint, updatedon text, updatedby bigint, type text, booking_dtl_id bigint);

-- Cargo purchase bill: columns of CargoPurchaseBillSave_Old and of CargoPurchaseBillSave.
CREATE TABLE tbl_cargo_purchase_hdr (
  purchaseid bigserial PRIMARY KEY, pono text, podate text, purchaseinvno text, purchaseinvdate text,
  companyid bigint, branchid bigint, remarks text, financialyear text, createdby bigint, createddate text,
  modifyby bigint, modifydate text,
  -- CargoPurchaseBillSave_Old
  forwarderid bigint, grossamount numeric, clearing numeric, transport numeric, documentation numeric,
  othercharges numeric, netamount numeric,
  -- CargoPurchaseBillSave
  shipperid bigint, shipmode text, countryid bigint, shipmentdate text, estimateddate text,
  totalamount numeric, totaldisc numeric, totalduty numeric, totalotherchrg numeric, totalpayable numeric,
  discper numeric, discamt numeric, vatper numeric, vatamt numeric, otherchrg numeric, netamt numeric,
  manifestid bigint, containerid bigint REFERENCES tbl_container (containerid), clrrate numeric,
  whrate numeric, slrate numeric, clrothchg numeric, whothchg numeric, slothchg numeric, clrtaxper numeric,
  whtaxper numeric, sltaxper numeric, clrtaxamt numeric, whtaxamt numeric, sltaxamt numeric,
  clrsplitamt numeric, whsplitamt numeric, slsplitamt numeric);
CREATE TABLE tbl_cargo_purchase_dtl (
  purchasedtlid bigserial PRIMARY KEY, purchaseid bigint,
  -- CargoPurchaseBillSave_Old
  invoiceid bigint, weight numeric, rate numeric, amount numeric, remarks text,
  -- CargoPurchaseBillSave
  shipperid bigint, bookorderid bigint, totalamount numeric, disc numeric, duty numeric, otherchrg numeric,
  payableamt numeric);

CREATE TABLE tbl_travel_purchase_bill_hdr (
  voucharid bigserial PRIMARY KEY, voucharno bigint, vouchardate text, companyid bigint, branchid bigint,
  agentid bigint, purchasebillno text, purcahsebilldate text, remarks text, grossamount numeric,
  othercharges numeric, netamount numeric, createdby bigint, createddate text, modifyby bigint,
  modifydate text, discountamount numeric, invoiceamount numeric, outclose text, financialyear text);
CREATE TABLE tbl_travel_purchase_bill_dtl (
  vouchardtlid bigserial PRIMARY KEY, voucharid bigint, bookingid bigint, discamtdtl numeric,
  invamtdtl numeric, remarks text, basefare numeric);

CREATE TABLE tbl_dest_clearance_hdr (
  destid bigserial PRIMARY KEY, invno text, invdate text, destno bigint, destdate text, companyid bigint,
  forwarderid bigint, branchid bigint, billid bigint, transport numeric, documentation numeric,
  clearing numeric, vat numeric, duty numeric, airlinechrg numeric, othercharges numeric, netamount numeric,
  financialyear text, createdby bigint, createddate text, modifyby bigint, modifydate text);

CREATE TABLE tbl_journal_hdr (
  journalid bigserial PRIMARY KEY, journalno bigint, journaldate text, postingdate text, companyid bigint,
  branchid bigint, totaldebit numeric, totalcredit numeric, narration text, createdby bigint,
  createddate text, modifyby bigint, modifydate text);
CREATE TABLE tbl_journal_dtl (
  journaldtlid bigserial PRIMARY KEY, journalid bigint, ledgerid bigint, amttype text, particulars text,
  debitamount numeric, creditamount numeric);

CREATE TABLE tbl_courier_prebooking_hdr (
  prebookorderid bigserial PRIMARY KEY, prebookorderno bigint, prebookdate text, companyid bigint,
  branchid bigint, customerid bigint, shipperlinerid bigint, countryid bigint, sourceid bigint,
  shipmode text, pickupmiles numeric, pickupcharges numeric, pickupreqd text, pickupbranchid bigint,
  pickupaddress text, pickupdate text, pickuptime text, parcelcollected text, sname text, sadd1 text,
  sadd2 text, scity text, scountry text, sencountryid bigint, scontactno text, semailid text, rname text,
  radd1 text, radd2 text, rcity text, rcountry text, reccountryid bigint, rcontactno text, remailid text,
  createdby bigint, createdon text, modifiedby bigint, modifiedon text, fiscalyear text, postalcode text,
  satlno text, ratlno text, remark text, sadd3 text, sencntrycode text, senstateid bigint, senpincode text,
  radd3 text, reccntrycode text, recstateid bigint, recpincode text, prepaymode text, predoctype text,
  prezoneid bigint);
CREATE TABLE tbl_cargo_prebooking_hdr (
  prebookorderid bigserial PRIMARY KEY, prebookorderno bigint, prebookdate text, companyid bigint,
  branchid bigint, customerid bigint, shipperlinerid bigint, countryid bigint, sourceid bigint,
  shipmode text, pickupmiles numeric, pickupcharges numeric, pickupreqd text, pickupbranchid bigint,
  pickupaddress text, pickupdate text, pickuptime text, parcelcollected text, sname text, sadd1 text,
  sadd2 text, scity text, scountry text, scontactno text, semailid text, rname text, radd1 text, radd2 text,
  rcity text, rcountry text, rcontactno text, remailid text, createdby bigint, createdon text,
  modifiedby bigint, modifiedon text, fiscalyear text, postalcode text, satlno text, ratlno text,
  remark text, sadd3 text, senstateid bigint, senpincode text, radd3 text, recstateid bigint,
  recpincode text, sencountryid bigint, reccountryid bigint);

CREATE TABLE tbl_bag_number_hdr (
  bagnoid bigserial PRIMARY KEY, bagno bigint, bagdate text, companyid bigint, branchid bigint,
  shipperid bigint, shiptype text, createdby bigint, createdon text, modifiedby bigint, modifiedon text,
  financialyear text);
CREATE TABLE tbl_bag_number_dtl (
  bagdtlid bigserial PRIMARY KEY, bagnoid bigint, bookorderid bigint, bookdtlid bigint);

------------------------------------------------------------------------------------------------------------
-- Forex purchase
------------------------------------------------------------------------------------------------------------
-- TransactionService.FortexPurchaseSave
CREATE FUNCTION usp_buying_selling_curr_hdr_save(
  voucherno bigint DEFAULT NULL, voucherdate text DEFAULT NULL, companyid bigint DEFAULT NULL,
  branchid bigint DEFAULT NULL, financialyear text DEFAULT NULL, createdby bigint DEFAULT NULL,
  createddate text DEFAULT NULL, modifyby bigint DEFAULT NULL, modifydate text DEFAULT NULL,
  optype text DEFAULT NULL, INOUT voucherid bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
  IF optype = 'New' THEN
    INSERT INTO tbl_forex_purchase_hdr (voucherno, voucherdate, companyid, branchid, financialyear, createdby,
      createddate, modifyby, modifydate)
    VALUES (voucherno, voucherdate, companyid, branchid, financialyear, createdby, createddate, modifyby, modifydate)
    RETURNING tbl_forex_purchase_hdr.voucherid INTO voucherid;
  ELSE
    DELETE FROM tbl_forex_purchase_dtl d WHERE d.voucherid = voucherid;
    IF optype = 'Delete' THEN
      DELETE FROM tbl_forex_purchase_hdr h WHERE h.voucherid = voucherid;
    ELSE
      UPDATE tbl_forex_purchase_hdr h SET voucherno = voucherno, voucherdate = voucherdate, companyid = companyid,
        branchid = branchid, financialyear = financialyear, modifyby = modifyby, modifydate = modifydate
      WHERE h.voucherid = voucherid;
    END IF;
  END IF;
END $$;

-- TransactionService.FortexPurchaseSave
CREATE FUNCTION usp_buying_selling_curr_dtl_save(
  voucherid bigint DEFAULT NULL, partyname text DEFAULT NULL, customerid text DEFAULT NULL,
  contactno text DEFAULT NULL, currency_id bigint DEFAULT NULL, currencyvalue numeric DEFAULT NULL,
  buyingrate numeric DEFAULT NULL, buyingamount numeric DEFAULT NULL, throughbank bigint DEFAULT NULL,
  source_id bigint DEFAULT NULL, idproof text DEFAULT NULL, openingstock text DEFAULT NULL,
  optype text DEFAULT NULL)
RETURNS void LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
  IF optype IS DISTINCT FROM 'Delete' THEN
    INSERT INTO tbl_forex_purchase_dtl (voucherid, partyname, customerid, contactno, currency_id, currencyvalue,
      buyingrate, buyingamount, throughbank, source_id, idproof, openingstock)
    VALUES (voucherid, partyname, customerid, contactno, currency_id, currencyvalue, buyingrate, buyingamount,
      throughbank, source_id, idproof, openingstock);
  END IF;
END $$;

------------------------------------------------------------------------------------------------------------
-- Forex sale
------------------------------------------------------------------------------------------------------------
-- TransactionService.FortexSellSave
CREATE FUNCTION usp_selling_curr_hdr_save(
  sellno bigint DEFAULT NULL, selldate text DEFAULT NULL, companyid bigint DEFAULT NULL,
  branchid bigint DEFAULT NULL, financialyear text DEFAULT NULL, createdby bigint DEFAULT NULL,
  createddate text DEFAULT NULL, modifyby bigint DEFAULT NULL, modifydate text DEFAULT NULL,
  optype text DEFAULT NULL, INOUT sellid bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
  IF optype = 'New' THEN
    INSERT INTO tbl_forex_sell_hdr (sellno, selldate, companyid, branchid, financialyear, createdby, createddate,
      modifyby, modifydate)
    VALUES (sellno, selldate, companyid, branchid, financialyear, createdby, createddate, modifyby, modifydate)
    RETURNING tbl_forex_sell_hdr.sellid INTO sellid;
  ELSE
    DELETE FROM tbl_forex_sell_dtl d WHERE d.sellid = sellid;
    IF optype = 'Delete' THEN
      DELETE FROM tbl_forex_sell_hdr h WHERE h.sellid = sellid;
    ELSE
      UPDATE tbl_forex_sell_hdr h SET sellno = sellno, selldate = selldate, companyid = companyid,
        branchid = branchid, financialyear = financialyear, modifyby = modifyby, modifydate = modifydate
      WHERE h.sellid = sellid;
    END IF;
  END IF;
END $$;

-- TransactionService.FortexSellSave
CREATE FUNCTION usp_selling_curr_dtl_save(
  sellid bigint DEFAULT NULL, partyname text DEFAULT NULL, customerid bigint DEFAULT NULL,
  contactno text DEFAULT NULL, currency_id bigint DEFAULT NULL, currencyvalue numeric DEFAULT NULL,
  purrate numeric DEFAULT NULL, sellingrate numeric DEFAULT NULL, sellingamount numeric DEFAULT NULL,
  throughbank bigint DEFAULT NULL, source_id bigint DEFAULT NULL, idproof text DEFAULT NULL,
  notsale text DEFAULT NULL, optype text DEFAULT NULL)
RETURNS void LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
  IF optype IS DISTINCT FROM 'Delete' THEN
    INSERT INTO tbl_forex_sell_dtl (sellid, partyname, customerid, contactno, currency_id, currencyvalue, purrate,
      sellingrate, sellingamount, throughbank, source_id, idproof, notsale)
    VALUES (sellid, partyname, customerid, contactno, currency_id, currencyvalue, purrate, sellingrate,
      sellingamount, throughbank, source_id, idproof, notsale);
  END IF;
END $$;

------------------------------------------------------------------------------------------------------------
-- Account payment
------------------------------------------------------------------------------------------------------------
-- TransactionService.AccountPaymentSave
CREATE FUNCTION usp_paymenthdrsave(
  paymentno bigint DEFAULT NULL, paymentdate text DEFAULT NULL, postingdate text DEFAULT NULL,
  paymentto text DEFAULT NULL, bankid text DEFAULT NULL, totalamt numeric DEFAULT NULL,
  narration text DEFAULT NULL, companyid bigint DEFAULT NULL, branchid bigint DEFAULT NULL,
  createdby bigint DEFAULT NULL, createddate text DEFAULT NULL, modifyby bigint DEFAULT NULL,
  modifydate text DEFAULT NULL, financialyear text DEFAULT NULL, optype text DEFAULT NULL,
  INOUT paymentid bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
  IF optype = 'New' THEN
    INSERT INTO tbl_acc_payment_hdr (paymentno, paymentdate, postingdate, paymentto, bankid, totalamt, narration,
      companyid, branchid, createdby, createddate, modifyby, modifydate, financialyear)
    VALUES (paymentno, paymentdate, postingdate, paymentto, bankid, totalamt, narration, companyid, branchid,
      createdby, createddate, modifyby, modifydate, financialyear)
    RETURNING tbl_acc_payment_hdr.paymentid INTO paymentid;
  ELSE
    DELETE FROM tbl_acc_payment_dtl d WHERE d.paymentid = paymentid;
    IF optype = 'Delete' THEN
      DELETE FROM tbl_acc_payment_hdr h WHERE h.paymentid = paymentid;
    ELSE
      UPDATE tbl_acc_payment_hdr h SET paymentno = paymentno, paymentdate = paymentdate, postingdate = postingdate,
        paymentto = paymentto, bankid = bankid, totalamt = totalamt, narration = narration, companyid = companyid,
        branchid = branchid, modifyby = modifyby, modifydate = modifydate, financialyear = financialyear
      WHERE h.paymentid = paymentid;
    END IF;
  END IF;
END $$;

-- TransactionService.AccountPaymentSave (@PaymentDtlId is sent but the header's Edit re-inserts every row)
CREATE FUNCTION usp_paymentdtlsave(
  paymentid bigint DEFAULT NULL, receiptfrom text DEFAULT NULL, billref text DEFAULT NULL,
  particulars text DEFAULT NULL, ledgerid bigint DEFAULT NULL, shipperid bigint DEFAULT NULL,
  voucharid bigint DEFAULT NULL, amount numeric DEFAULT NULL, paymentdtlid bigint DEFAULT NULL,
  optype text DEFAULT NULL)
RETURNS void LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
  IF optype IS DISTINCT FROM 'Delete' THEN
    INSERT INTO tbl_acc_payment_dtl (paymentid, receiptfrom, billref, particulars, ledgerid, shipperid, voucharid,
      amount)
    VALUES (paymentid, receiptfrom, billref, particulars, ledgerid, shipperid, voucharid, amount);
  END IF;
END $$;

------------------------------------------------------------------------------------------------------------
-- Account receipt
------------------------------------------------------------------------------------------------------------
-- TransactionService.AccountReceiptSave
CREATE FUNCTION usp_accbillreceipthdrsave(
  recpno bigint DEFAULT NULL, recpdate text DEFAULT NULL, postingdate text DEFAULT NULL,
  receiptfrom text DEFAULT NULL, paymode text DEFAULT NULL, bankid text DEFAULT NULL,
  totalamount numeric DEFAULT NULL, narration text DEFAULT NULL, companyid bigint DEFAULT NULL,
  branchid bigint DEFAULT NULL, createdby bigint DEFAULT NULL, createddate text DEFAULT NULL,
  modifyby bigint DEFAULT NULL, modifydate text DEFAULT NULL, financialyear text DEFAULT NULL,
  optype text DEFAULT NULL, INOUT recpid bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
  IF optype = 'New' THEN
    INSERT INTO tbl_acc_receipt_hdr (recpno, recpdate, postingdate, receiptfrom, paymode, bankid, totalamount,
      narration, companyid, branchid, createdby, createddate, modifyby, modifydate, financialyear)
    VALUES (recpno, recpdate, postingdate, receiptfrom, paymode, bankid, totalamount, narration, companyid,
      branchid, createdby, createddate, modifyby, modifydate, financialyear)
    RETURNING tbl_acc_receipt_hdr.recpid INTO recpid;
  ELSE
    DELETE FROM tbl_acc_receipt_dtl d WHERE d.recpid = recpid;
    IF optype = 'Delete' THEN
      DELETE FROM tbl_acc_receipt_hdr h WHERE h.recpid = recpid;
    ELSE
      UPDATE tbl_acc_receipt_hdr h SET recpno = recpno, recpdate = recpdate, postingdate = postingdate,
        receiptfrom = receiptfrom, paymode = paymode, bankid = bankid, totalamount = totalamount,
        narration = narration, companyid = companyid, branchid = branchid, modifyby = modifyby,
        modifydate = modifydate, financialyear = financialyear
      WHERE h.recpid = recpid;
    END IF;
  END IF;
END $$;

-- TransactionService.AccountReceiptSave
CREATE FUNCTION usp_accbillreceiptdtlsave(
  recpid bigint DEFAULT NULL, receiptfrom text DEFAULT NULL, billrefer text DEFAULT NULL,
  voucherid bigint DEFAULT NULL, ledgerid bigint DEFAULT NULL, particulars text DEFAULT NULL,
  amount numeric DEFAULT NULL, billtype text DEFAULT NULL, shipperid bigint DEFAULT NULL,
  optype text DEFAULT NULL)
RETURNS void LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
  IF optype IS DISTINCT FROM 'Delete' THEN
    INSERT INTO tbl_acc_receipt_dtl (recpid, receiptfrom, billrefer, voucherid, ledgerid, particulars, amount,
      billtype, shipperid)
    VALUES (recpid, receiptfrom, billrefer, voucherid, ledgerid, particulars, amount, billtype, shipperid);
  END IF;
END $$;

------------------------------------------------------------------------------------------------------------
-- Cargo booking order (old form)
------------------------------------------------------------------------------------------------------------
-- TransactionService.CargoBookingOrderSave (@CreatedBy/@Createdon on New, @ModifyBy/@ModifyOn otherwise)
CREATE FUNCTION usp_cargobookingorder_save(
  bookorderno bigint DEFAULT NULL, bookdate text DEFAULT NULL, companyid bigint DEFAULT NULL,
  branchid bigint DEFAULT NULL, customerid bigint DEFAULT NULL, awbno text DEFAULT NULL,
  awbdate text DEFAULT NULL, changedawbno text DEFAULT NULL, changedawbdate text DEFAULT NULL,
  shipperlinerid bigint DEFAULT NULL, zoneid bigint DEFAULT NULL, countryid bigint DEFAULT NULL,
  doctype text DEFAULT NULL, shipmode text DEFAULT NULL, acweight numeric DEFAULT NULL,
  acamount numeric DEFAULT NULL, billweight numeric DEFAULT NULL, billamount numeric DEFAULT NULL,
  paymode text DEFAULT NULL, approved text DEFAULT NULL, approveddate text DEFAULT NULL,
  approvedby bigint DEFAULT NULL, consigneename text DEFAULT NULL, address text DEFAULT NULL,
  add2 text DEFAULT NULL, contactno text DEFAULT NULL, city text DEFAULT NULL, sendername text DEFAULT NULL,
  senderadd1 text DEFAULT NULL, senderadd2 text DEFAULT NULL, sendercontactno text DEFAULT NULL,
  sendercity text DEFAULT NULL, extracharges numeric DEFAULT NULL, profitmargin numeric DEFAULT NULL,
  noofpkg numeric DEFAULT NULL, currencyid numeric DEFAULT NULL, remark text DEFAULT NULL,
  source text DEFAULT NULL, finnancialyear text DEFAULT NULL, senderadd3 text DEFAULT NULL,
  sendercountry text DEFAULT NULL, senderemail text DEFAULT NULL, receiveradd3 text DEFAULT NULL,
  receivercountry text DEFAULT NULL, receiveremail text DEFAULT NULL, createdby bigint DEFAULT NULL,
  createdon text DEFAULT NULL, modifyby bigint DEFAULT NULL, modifyon text DEFAULT NULL,
  optype text DEFAULT NULL, salesexcutiveid bigint DEFAULT NULL, INOUT bookorderid bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
  IF optype = 'New' THEN
    INSERT INTO tbl_cargo_booking_hdr (bookorderno, bookdate, companyid, branchid, customerid, awbno, awbdate,
      changedawbno, changedawbdate, shipperlinerid, zoneid, countryid, doctype, shipmode, acweight, acamount,
      billweight, billamount, paymode, approved, approveddate, approvedby, consigneename, address, add2,
      contactno, city, sendername, senderadd1, senderadd2, sendercontactno, sendercity, extracharges,
      profitmargin, noofpkg, currencyid, remark, source, finnancialyear, senderadd3, sendercountry, senderemail,
      receiveradd3, receivercountry, receiveremail, createdby, createdon, modifiedby, modifiedon, salesexcutiveid)
    VALUES (bookorderno, bookdate, companyid, branchid, customerid, awbno, awbdate, changedawbno, changedawbdate,
      shipperlinerid, zoneid, countryid, doctype, shipmode, acweight, acamount, billweight, billamount, paymode,
      approved, approveddate, approvedby, consigneename, address, add2, contactno, city, sendername, senderadd1,
      senderadd2, sendercontactno, sendercity, extracharges, profitmargin, noofpkg, currencyid, remark, source,
      finnancialyear, senderadd3, sendercountry, senderemail, receiveradd3, receivercountry, receiveremail,
      createdby, createdon, modifyby, modifyon, salesexcutiveid)
    RETURNING tbl_cargo_booking_hdr.bookorderid INTO bookorderid;
  ELSE
    DELETE FROM tbl_cargo_booking_dtl d WHERE d.bookorderid = bookorderid;
    DELETE FROM tbl_cargo_booking_goods g WHERE g.bookorderid = bookorderid;
    IF optype = 'Delete' THEN
      DELETE FROM tbl_cargo_booking_tracking t WHERE t.bookorderid = bookorderid;
      DELETE FROM tbl_cargo_booking_hdr h WHERE h.bookorderid = bookorderid;
    ELSE
      UPDATE tbl_cargo_booking_hdr h SET bookorderno = bookorderno, bookdate = bookdate, companyid = companyid,
        branchid = branchid, customerid = customerid, awbno = awbno, awbdate = awbdate,
        changedawbno = changedawbno, changedawbdate = changedawbdate, shipperlinerid = shipperlinerid,
        zoneid = zoneid, countryid = countryid, doctype = doctype, shipmode = shipmode, acweight = acweight,
        acamount = acamount, billweight = billweight, billamount = billamount, paymode = paymode,
        approved = approved, approveddate = approveddate, approvedby = approvedby, consigneename = consigneename,
        address = address, add2 = add2, contactno = contactno, city = city, sendername = sendername,
        senderadd1 = senderadd1, senderadd2 = senderadd2, sendercontactno = sendercontactno,
        sendercity = sendercity, extracharges = extracharges, profitmargin = profitmargin, noofpkg = noofpkg,
        currencyid = currencyid, remark = remark, source = source, finnancialyear = finnancialyear,
        senderadd3 = senderadd3, sendercountry = sendercountry, senderemail = senderemail,
        receiveradd3 = receiveradd3, receivercountry = receivercountry, receiveremail = receiveremail,
        modifiedby = modifyby, modifiedon = modifyon, salesexcutiveid = salesexcutiveid
      WHERE h.bookorderid = bookorderid;
    END IF;
  END IF;
END $$;

-- TransactionService.CargoBookingOrderSave
CREATE FUNCTION usp_booking_dtl_save(
  bookorderid bigint DEFAULT NULL, boxes text DEFAULT NULL, qtyinpcs numeric DEFAULT NULL,
  cartonl numeric DEFAULT NULL, cartonw numeric DEFAULT NULL, cartonh numeric DEFAULT NULL,
  cubic numeric DEFAULT NULL, grwt numeric DEFAULT NULL, particulars text DEFAULT NULL,
  slno bigint DEFAULT NULL, optype text DEFAULT NULL)
RETURNS void LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
  IF optype IS DISTINCT FROM 'Delete' THEN
    INSERT INTO tbl_cargo_booking_dtl (bookorderid, boxes, qtyinpcs, cartonl, cartonw, cartonh, cubic, grwt,
      particulars, slno, ismanifested)
    VALUES (bookorderid, boxes, qtyinpcs, cartonl, cartonw, cartonh, cubic, grwt, particulars, slno, 'N');
  END IF;
END $$;

-- TransactionService.CargoBookingOrderSave (first six parameters) and CargoBookingOrderSave_New (all nine)
CREATE FUNCTION usp_bookinggood_dtl_save(
  bookorderid bigint DEFAULT NULL, goodsid bigint DEFAULT NULL, sel text DEFAULT NULL,
  slno bigint DEFAULT NULL, quantity numeric DEFAULT NULL, optype text DEFAULT NULL,
  rate numeric DEFAULT NULL, uomid bigint DEFAULT NULL, online_cargo_goodsdtl_id bigint DEFAULT NULL)
RETURNS void LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
  IF optype IS DISTINCT FROM 'Delete' THEN
    INSERT INTO tbl_cargo_booking_goods (bookorderid, goodsid, sel, slno, quantity, rate, uomid,
      online_cargo_goodsdtl_id)
    VALUES (bookorderid, goodsid, sel, slno, quantity, rate, uomid, online_cargo_goodsdtl_id);
  END IF;
END $$;

------------------------------------------------------------------------------------------------------------
-- Invoice
------------------------------------------------------------------------------------------------------------
-- TransactionService.InvoiceSave
CREATE FUNCTION usp_invoicehdr_save(
  invoiceno bigint DEFAULT NULL, invoicedate text DEFAULT NULL, companyid bigint DEFAULT NULL,
  branchid bigint DEFAULT NULL, bookingid bigint DEFAULT NULL, currencyid bigint DEFAULT NULL,
  remarks text DEFAULT NULL, netamt numeric DEFAULT NULL, createdby bigint DEFAULT NULL,
  createddate text DEFAULT NULL, modifyby bigint DEFAULT NULL, modifydate text DEFAULT NULL,
  customval numeric DEFAULT NULL, amount numeric DEFAULT NULL, optype text DEFAULT NULL,
  INOUT invoiceid bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
  IF optype = 'New' THEN
    INSERT INTO tbl_booking_invoice_hdr (invoiceno, invoicedate, companyid, branchid, bookingid, currencyid,
      remarks, netamt, createdby, createddate, modifyby, modifydate, customval, amount)
    VALUES (invoiceno, invoicedate, companyid, branchid, bookingid, currencyid, remarks, netamt, createdby,
      createddate, modifyby, modifydate, customval, amount)
    RETURNING tbl_booking_invoice_hdr.invoiceid INTO invoiceid;
  ELSE
    DELETE FROM tbl_booking_invoice_ship s WHERE s.invoiceid = invoiceid;
    DELETE FROM tbl_booking_invoice_dtl d WHERE d.invoiceid = invoiceid;
    DELETE FROM tbl_booking_invoice_carton c WHERE c.invoiceid = invoiceid;
    IF optype = 'Delete' THEN
      DELETE FROM tbl_booking_invoice_hdr h WHERE h.invoiceid = invoiceid;
    ELSE
      UPDATE tbl_booking_invoice_hdr h SET invoiceno = invoiceno, invoicedate = invoicedate, companyid = companyid,
        branchid = branchid, bookingid = bookingid, currencyid = currencyid, remarks = remarks, netamt = netamt,
        modifyby = modifyby, modifydate = modifydate, customval = customval, amount = amount
      WHERE h.invoiceid = invoiceid;
    END IF;
  END IF;
END $$;

-- TransactionService.InvoiceSave (one shipping row per invoice)
CREATE FUNCTION usp_invoicedtlship_save(
  invoiceid bigint DEFAULT NULL, originid bigint DEFAULT NULL, destid bigint DEFAULT NULL,
  precarriage text DEFAULT NULL, terms text DEFAULT NULL, marks text DEFAULT NULL, pload text DEFAULT NULL,
  pdischarge text DEFAULT NULL, finaldest text DEFAULT NULL, vessel text DEFAULT NULL,
  noofpkgs text DEFAULT NULL, optype text DEFAULT NULL)
RETURNS void LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
  IF optype IS DISTINCT FROM 'Delete' THEN
    INSERT INTO tbl_booking_invoice_ship (invoiceid, originid, destid, precarriage, terms, marks, pload,
      pdischarge, finaldest, vessel, noofpkgs)
    VALUES (invoiceid, originid, destid, precarriage, terms, marks, pload, pdischarge, finaldest, vessel, noofpkgs);
  END IF;
END $$;

-- TransactionService.InvoiceSave
CREATE FUNCTION usp_invoicedtlsave(
  invoiceid bigint DEFAULT NULL, goodsdesc text DEFAULT NULL, hscode text DEFAULT NULL,
  box text DEFAULT NULL, qty numeric DEFAULT NULL, unit text DEFAULT NULL, rate numeric DEFAULT NULL,
  amount numeric DEFAULT NULL, optype text DEFAULT NULL)
RETURNS void LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
  IF optype IS DISTINCT FROM 'Delete' THEN
    INSERT INTO tbl_booking_invoice_dtl (invoiceid, goodsdesc, hscode, box, qty, unit, rate, amount)
    VALUES (invoiceid, goodsdesc, hscode, box, qty, unit, rate, amount);
  END IF;
END $$;

-- TransactionService.InvoiceSave
CREATE FUNCTION usp_invoicedtlcarton_save(
  invoiceid bigint DEFAULT NULL, boxno text DEFAULT NULL, clength numeric DEFAULT NULL,
  cwidth numeric DEFAULT NULL, cheight numeric DEFAULT NULL, cweight numeric DEFAULT NULL,
  cubicweight numeric DEFAULT NULL, optype text DEFAULT NULL)
RETURNS void LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
  IF optype IS DISTINCT FROM 'Delete' THEN
    INSERT INTO tbl_booking_invoice_carton (invoiceid, boxno, clength, cwidth, cheight, cweight, cubicweight)
    VALUES (invoiceid, boxno, clength, cwidth, cheight, cweight, cubicweight);
  END IF;
END $$;

------------------------------------------------------------------------------------------------------------
-- Cargo invoice
------------------------------------------------------------------------------------------------------------
-- TransactionService.CargoInvoiceSave
CREATE FUNCTION uspcargoinvoicehdrsave(
  invoiceno bigint DEFAULT NULL, invoicedate text DEFAULT NULL, companyid bigint DEFAULT NULL,
  branchid bigint DEFAULT NULL, agentid bigint DEFAULT NULL, mawbno text DEFAULT NULL,
  mawbdate text DEFAULT NULL, currencyid bigint DEFAULT NULL, remarks text DEFAULT NULL,
  netamt numeric DEFAULT NULL, countryoforigin bigint DEFAULT NULL, countryofdestination bigint DEFAULT NULL,
  precarriageby text DEFAULT NULL, termsofdelivery text DEFAULT NULL, marksandcontainerno text DEFAULT NULL,
  noandkindofpackages text DEFAULT NULL, portofloading text DEFAULT NULL, portofdischarge text DEFAULT NULL,
  finaldestination text DEFAULT NULL, vesselno text DEFAULT NULL, placeofreceipt text DEFAULT NULL,
  financialyear text DEFAULT NULL, createdby bigint DEFAULT NULL, createddate text DEFAULT NULL,
  modifyby bigint DEFAULT NULL, modifydate text DEFAULT NULL, optype text DEFAULT NULL,
  sname text DEFAULT NULL, add1 text DEFAULT NULL, add2 text DEFAULT NULL, city text DEFAULT NULL,
  zipcode text DEFAULT NULL, iecode text DEFAULT NULL, mobileno text DEFAULT NULL,
  INOUT invoiceid bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
  IF optype = 'New' THEN
    INSERT INTO tbl_cargo_invoice_hdr (invoiceno, invoicedate, companyid, branchid, agentid, mawbno, mawbdate,
      currencyid, remarks, netamt, countryoforigin, countryofdestination, precarriageby, termsofdelivery,
      marksandcontainerno, noandkindofpackages, portofloading, portofdischarge, finaldestination, vesselno,
      placeofreceipt, financialyear, createdby, createddate, modifyby, modifydate, sname, add1, add2, city,
      zipcode, iecode, mobileno)
    VALUES (invoiceno, invoicedate, companyid, branchid, agentid, mawbno, mawbdate, currencyid, remarks, netamt,
      countryoforigin, countryofdestination, precarriageby, termsofdelivery, marksandcontainerno,
      noandkindofpackages, portofloading, portofdischarge, finaldestination, vesselno, placeofreceipt,
      financialyear, createdby, createddate, modifyby, modifydate, sname, add1, add2, city, zipcode, iecode,
      mobileno)
    RETURNING tbl_cargo_invoice_hdr.invoiceid INTO invoiceid;
  ELSE
    DELETE FROM tbl_cargo_invoice_dtl d WHERE d.invoiceid = invoiceid;
    IF optype = 'Delete' THEN
      DELETE FROM tbl_cargo_invoice_hdr h WHERE h.invoiceid = invoiceid;
    ELSE
      UPDATE tbl_cargo_invoice_hdr h SET invoiceno = invoiceno, invoicedate = invoicedate, companyid = companyid,
        branchid = branchid, agentid = agentid, mawbno = mawbno, mawbdate = mawbdate, currencyid = currencyid,
        remarks = remarks, netamt = netamt, countryoforigin = countryoforigin,
        countryofdestination = countryofdestination, precarriageby = precarriageby,
        termsofdelivery = termsofdelivery, marksandcontainerno = marksandcontainerno,
        noandkindofpackages = noandkindofpackages, portofloading = portofloading,
        portofdischarge = portofdischarge, finaldestination = finaldestination, vesselno = vesselno,
        placeofreceipt = placeofreceipt, financialyear = financialyear, modifyby = modifyby,
        modifydate = modifydate, sname = sname, add1 = add1, add2 = add2, city = city, zipcode = zipcode,
        iecode = iecode, mobileno = mobileno
      WHERE h.invoiceid = invoiceid;
    END IF;
  END IF;
END $$;

-- TransactionService.CargoInvoiceSave
CREATE FUNCTION uspcargoinvoicedtlsave(
  invoiceid bigint DEFAULT NULL, bookingid bigint DEFAULT NULL, slno bigint DEFAULT NULL,
  boxes text DEFAULT NULL, goodsid bigint DEFAULT NULL, unit text DEFAULT NULL, rate numeric DEFAULT NULL,
  amount numeric DEFAULT NULL, optype text DEFAULT NULL)
RETURNS void LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
  IF optype IS DISTINCT FROM 'Delete' THEN
    INSERT INTO tbl_cargo_invoice_dtl (invoiceid, bookingid, slno, boxes, goodsid, unit, rate, amount)
    VALUES (invoiceid, bookingid, slno, boxes, goodsid, unit, rate, amount);
  END IF;
END $$;

------------------------------------------------------------------------------------------------------------
-- Cargo manifest (booking details it names are marked ismanifested = 'Y'; unmarked 'N' when it lets them go)
------------------------------------------------------------------------------------------------------------
-- TransactionService.CargoManifestSave (@ContainerId 0 means none)
CREATE FUNCTION usp_cargomanifest_hdr_save(
  manifestno bigint DEFAULT NULL, manifestdate text DEFAULT NULL, vesselno text DEFAULT NULL,
  vesseldate text DEFAULT NULL, agentid bigint DEFAULT NULL, shipmode text DEFAULT NULL,
  shipmentdate text DEFAULT NULL, destcountryid bigint DEFAULT NULL, estarrivaldate text DEFAULT NULL,
  company_id bigint DEFAULT NULL, branch_id bigint DEFAULT NULL, remarks text DEFAULT NULL,
  createdby bigint DEFAULT NULL, createddate text DEFAULT NULL, modifiedby bigint DEFAULT NULL,
  modifieddate text DEFAULT NULL, financialyear text DEFAULT NULL, optype text DEFAULT NULL,
  closed text DEFAULT NULL, isfinalised text DEFAULT NULL, totclrrate numeric DEFAULT NULL,
  containerid bigint DEFAULT NULL, whrate numeric DEFAULT NULL, slrate numeric DEFAULT NULL,
  INOUT manifestid bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
  IF optype = 'New' THEN
    INSERT INTO tbl_cargo_manifest_hdr (manifestno, manifestdate, vesselno, vesseldate, agentid, shipmode,
      shipmentdate, destcountryid, estarrivaldate, company_id, branch_id, remarks, createdby, createddate,
      modifiedby, modifieddate, financialyear, closed, isfinalised, totclrrate, containerid, whrate, slrate)
    VALUES (manifestno, manifestdate, vesselno, vesseldate, agentid, shipmode, shipmentdate, destcountryid,
      estarrivaldate, company_id, branch_id, remarks, createdby, createddate, modifiedby, modifieddate,
      financialyear, closed, isfinalised, totclrrate, NULLIF(containerid, 0), whrate, slrate)
    RETURNING tbl_cargo_manifest_hdr.manifestid INTO manifestid;
  ELSE
    UPDATE tbl_cargo_booking_dtl b SET ismanifested = 'N'
    WHERE b.bookdtlid IN (SELECT d.bookingdtl_id FROM tbl_cargo_manifest_dtl d WHERE d.manifestid = manifestid);
    DELETE FROM tbl_cargo_manifest_dtl d WHERE d.manifestid = manifestid;
    DELETE FROM tbl_cargo_manifest_tracking t WHERE t.manifestid = manifestid;
    IF optype = 'Delete' THEN
      DELETE FROM tbl_cargo_manifest_hdr h WHERE h.manifestid = manifestid;
    ELSE
      UPDATE tbl_cargo_manifest_hdr h SET manifestno = manifestno, manifestdate = manifestdate,
        vesselno = vesselno, vesseldate = vesseldate, agentid = agentid, shipmode = shipmode,
        shipmentdate = shipmentdate, destcountryid = destcountryid, estarrivaldate = estarrivaldate,
        company_id = company_id, branch_id = branch_id, remarks = remarks, modifiedby = modifiedby,
        modifieddate = modifieddate, financialyear = financialyear, closed = closed, isfinalised = isfinalised,
        totclrrate = totclrrate, containerid = NULLIF(containerid, 0), whrate = whrate, slrate = slrate
      WHERE h.manifestid = manifestid;
    END IF;
  END IF;
END $$;

-- TransactionService.CargoManifestSave (@BKDtl_ID: quoted, comma-separated booking detail ids of every row)
CREATE FUNCTION usp_cargomanifest_dtl_save(
  manifestid bigint DEFAULT NULL, bookingid bigint DEFAULT NULL, optype text DEFAULT NULL,
  bookingdtl_id bigint DEFAULT NULL, clrrate numeric DEFAULT NULL, bkdtl_id text DEFAULT NULL)
RETURNS void LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
  IF optype IS DISTINCT FROM 'Delete' THEN
    INSERT INTO tbl_cargo_manifest_dtl (manifestid, bookingid, bookingdtl_id, clrrate)
    VALUES (manifestid, bookingid, bookingdtl_id, clrrate);
    UPDATE tbl_cargo_booking_dtl b SET ismanifested = 'Y'
    WHERE b.bookdtlid = ANY (string_to_array(translate(bkdtl_id, ''' ', ''), ',')::bigint[]);
  END IF;
END $$;

-- TransactionService.CargoManifestSave
CREATE FUNCTION usp_cargomanifesttracking(
  booktrackdate text DEFAULT NULL, booktracktime text DEFAULT NULL, bookorderid bigint DEFAULT NULL,
  updatedon text DEFAULT NULL, updatedby bigint DEFAULT NULL, manifistid bigint DEFAULT NULL,
  booking_dtl_id bigint DEFAULT NULL, optype text DEFAULT NULL)
RETURNS void LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
  IF optype IS DISTINCT FROM 'Delete' THEN
    INSERT INTO tbl_cargo_manifest_tracking (manifestid, bookorderid, booking_dtl_id, booktrackdate,
      booktracktime, updatedon, updatedby)
    VALUES (manifistid, bookorderid, booking_dtl_id, booktrackdate, booktracktime, updatedon, updatedby);
  END IF;
END $$;

------------------------------------------------------------------------------------------------------------
-- Courier manifest (marks the courier booking details of tbl_courier_booking_dtl, group F)
------------------------------------------------------------------------------------------------------------
-- TransactionService.CourierManifestSave
CREATE FUNCTION usp_couriermanifest_hdr_save(
  manifestno bigint DEFAULT NULL, manifestdate text DEFAULT NULL, vesselno text DEFAULT NULL,
  vesseldate text DEFAULT NULL, agentid bigint DEFAULT NULL, shipmode text DEFAULT NULL,
  shipmentdate text DEFAULT NULL, destcountryid bigint DEFAULT NULL, estarrivaldate text DEFAULT NULL,
  company_id bigint DEFAULT NULL, branch_id bigint DEFAULT NULL, remarks text DEFAULT NULL,
  createdby bigint DEFAULT NULL, createddate text DEFAULT NULL, modifiedby bigint DEFAULT NULL,
  modifieddate text DEFAULT NULL, financialyear text DEFAULT NULL, optype text DEFAULT NULL,
  closed text DEFAULT NULL, isfinalised text DEFAULT NULL, totactwt numeric DEFAULT NULL,
  INOUT manifestid bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
  IF optype = 'New' THEN
    INSERT INTO tbl_courier_manifest_hdr (manifestno, manifestdate, vesselno, vesseldate, agentid, shipmode,
      shipmentdate, destcountryid, estarrivaldate, company_id, branch_id, remarks, createdby, createddate,
      modifiedby, modifieddate, financialyear, closed, isfinalised, totactwt)
    VALUES (manifestno, manifestdate, vesselno, vesseldate, agentid, shipmode, shipmentdate, destcountryid,
      estarrivaldate, company_id, branch_id, remarks, createdby, createddate, modifiedby, modifieddate,
      financialyear, closed, isfinalised, totactwt)
    RETURNING tbl_courier_manifest_hdr.manifestid INTO manifestid;
  ELSE
    UPDATE tbl_courier_booking_dtl b SET ismanifested = 'N'
    WHERE b.bookdtl IN (SELECT d.bookingdtl_id FROM tbl_courier_manifest_dtl d WHERE d.manifestid = manifestid);
    DELETE FROM tbl_courier_manifest_dtl d WHERE d.manifestid = manifestid;
    DELETE FROM tbl_courier_manifest_tracking t WHERE t.manifestid = manifestid;
    IF optype = 'Delete' THEN
      DELETE FROM tbl_courier_manifest_hdr h WHERE h.manifestid = manifestid;
    ELSE
      UPDATE tbl_courier_manifest_hdr h SET manifestno = manifestno, manifestdate = manifestdate,
        vesselno = vesselno, vesseldate = vesseldate, agentid = agentid, shipmode = shipmode,
        shipmentdate = shipmentdate, destcountryid = destcountryid, estarrivaldate = estarrivaldate,
        company_id = company_id, branch_id = branch_id, remarks = remarks, modifiedby = modifiedby,
        modifieddate = modifieddate, financialyear = financialyear, closed = closed, isfinalised = isfinalised,
        totactwt = totactwt
      WHERE h.manifestid = manifestid;
    END IF;
  END IF;
END $$;

-- TransactionService.CourierManifestSave (@BKDtl_ID: quoted, comma-separated booking detail ids of every row)
CREATE FUNCTION usp_couriermanifest_dtl_save(
  manifestid bigint DEFAULT NULL, bookingid bigint DEFAULT NULL, optype text DEFAULT NULL,
  bookingdtl_id bigint DEFAULT NULL, actwt numeric DEFAULT NULL, bkdtl_id text DEFAULT NULL)
RETURNS void LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
  IF optype IS DISTINCT FROM 'Delete' THEN
    INSERT INTO tbl_courier_manifest_dtl (manifestid, bookingid, bookingdtl_id, actwt)
    VALUES (manifestid, bookingid, bookingdtl_id, actwt);
    UPDATE tbl_courier_booking_dtl b SET ismanifested = 'Y'
    WHERE b.bookdtl = ANY (string_to_array(translate(bkdtl_id, ''' ', ''), ',')::bigint[]);
  END IF;
END $$;

-- TransactionService.CourierManifestSave
CREATE FUNCTION usp_couriermanifesttracking(
  booktrackdate text DEFAULT NULL, booktracktime text DEFAULT NULL, bookorderid bigint DEFAULT NULL,
  updatedon text DEFAULT NULL, updatedby bigint DEFAULT NULL, manifistid bigint DEFAULT NULL,
  booking_dtl_id bigint DEFAULT NULL, optype text DEFAULT NULL)
RETURNS void LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
  IF optype IS DISTINCT FROM 'Delete' THEN
    INSERT INTO tbl_courier_manifest_tracking (manifestid, bookorderid, booking_dtl_id, booktrackdate,
      booktracktime, updatedon, updatedby)
    VALUES (manifistid, bookorderid, booking_dtl_id, booktrackdate, booktracktime, updatedon, updatedby);
  END IF;
END $$;

------------------------------------------------------------------------------------------------------------
-- Cargo packing list
------------------------------------------------------------------------------------------------------------
-- TransactionService.CargoPackingListSave
CREATE FUNCTION usp_cargopackinglist_save(
  packinglistno bigint DEFAULT NULL, packinglistdate text DEFAULT NULL, companyid bigint DEFAULT NULL,
  branchid bigint DEFAULT NULL, agentid bigint DEFAULT NULL, invoiceid bigint DEFAULT NULL,
  remark text DEFAULT NULL, totalqty numeric DEFAULT NULL, finnancialyear text DEFAULT NULL,
  createdby bigint DEFAULT NULL, createddate text DEFAULT NULL, modifiedby bigint DEFAULT NULL,
  modifieddate text DEFAULT NULL, optype text DEFAULT NULL, INOUT packinglistid bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
  IF optype = 'New' THEN
    INSERT INTO tbl_cargo_packinglist_hdr (packinglistno, packinglistdate, companyid, branchid, agentid,
      invoiceid, remark, totalqty, finnancialyear, createdby, createddate, modifiedby, modifieddate)
    VALUES (packinglistno, packinglistdate, companyid, branchid, agentid, invoiceid, remark, totalqty,
      finnancialyear, createdby, createddate, modifiedby, modifieddate)
    RETURNING tbl_cargo_packinglist_hdr.packinglistid INTO packinglistid;
  ELSE
    DELETE FROM tbl_cargo_packinglist_dtl d WHERE d.packinglistid = packinglistid;
    IF optype = 'Delete' THEN
      DELETE FROM tbl_cargo_packinglist_hdr h WHERE h.packinglistid = packinglistid;
    ELSE
      UPDATE tbl_cargo_packinglist_hdr h SET packinglistno = packinglistno, packinglistdate = packinglistdate,
        companyid = companyid, branchid = branchid, agentid = agentid, invoiceid = invoiceid, remark = remark,
        totalqty = totalqty, finnancialyear = finnancialyear, modifiedby = modifiedby,
        modifieddate = modifieddate
      WHERE h.packinglistid = packinglistid;
    END IF;
  END IF;
END $$;

-- TransactionService.CargoPackingListSave
CREATE FUNCTION usp_cargopackinglistdtl_save(
  packinglistid bigint DEFAULT NULL, bookingid bigint DEFAULT NULL, boxno bigint DEFAULT NULL,
  bookingbox text DEFAULT NULL, goodsid bigint DEFAULT NULL, unit text DEFAULT NULL,
  quantity numeric DEFAULT NULL, slno bigint DEFAULT NULL, optype text DEFAULT NULL)
RETURNS void LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
  IF optype IS DISTINCT FROM 'Delete' THEN
    INSERT INTO tbl_cargo_packinglist_dtl (packinglistid, bookingid, boxno, bookingbox, goodsid, unit, quantity,
      slno)
    VALUES (packinglistid, bookingid, boxno, bookingbox, goodsid, unit, quantity, slno);
  END IF;
END $$;

------------------------------------------------------------------------------------------------------------
-- Booking manifest (tracking rows; a row sent with BookTrackId 0 is new and its id goes back)
------------------------------------------------------------------------------------------------------------
-- TransactionService.BookingManifestSave
CREATE FUNCTION usp_booking_tracking_hdr(
  booktrackdate text DEFAULT NULL, booktracktime text DEFAULT NULL, manifestid bigint DEFAULT NULL,
  remarks text DEFAULT NULL, trackid bigint DEFAULT NULL, bookorderid bigint DEFAULT NULL,
  updatedon text DEFAULT NULL, updatedby bigint DEFAULT NULL, type text DEFAULT NULL,
  booking_dtl_id bigint DEFAULT NULL, optype text DEFAULT NULL, INOUT booktrackid bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
  IF optype = 'Delete' THEN
    DELETE FROM tbl_booking_manifest_tracking t WHERE t.booktrackid = booktrackid;
  ELSIF optype = 'New' OR COALESCE(booktrackid, 0) = 0 THEN
    INSERT INTO tbl_booking_manifest_tracking (booktrackdate, booktracktime, manifestid, remarks, trackid,
      bookorderid, updatedon, updatedby, type, booking_dtl_id)
    VALUES (booktrackdate, booktracktime, manifestid, remarks, trackid, bookorderid, updatedon, updatedby, type,
      booking_dtl_id)
    RETURNING tbl_booking_manifest_tracking.booktrackid INTO booktrackid;
  ELSE
    UPDATE tbl_booking_manifest_tracking t SET booktrackdate = booktrackdate, booktracktime = booktracktime,
      manifestid = manifestid, remarks = remarks, trackid = trackid, bookorderid = bookorderid,
      updatedon = updatedon, updatedby = updatedby, type = type, booking_dtl_id = booking_dtl_id
    WHERE t.booktrackid = booktrackid;
  END IF;
END $$;

------------------------------------------------------------------------------------------------------------
-- Cargo purchase bill (both forms)
------------------------------------------------------------------------------------------------------------
-- TransactionService.CargoPurchaseBillSave_Old (@Poid output) and CargoPurchaseBillSave (@PurchaseId output)
CREATE FUNCTION usptblcargopurchasehdrsave(
  pono text DEFAULT NULL, podate text DEFAULT NULL, purchaseinvno text DEFAULT NULL,
  purchaseinvdate text DEFAULT NULL, companyid bigint DEFAULT NULL, branchid bigint DEFAULT NULL,
  forwarderid bigint DEFAULT NULL, remarks text DEFAULT NULL, grossamount numeric DEFAULT NULL,
  clearing numeric DEFAULT NULL, transport numeric DEFAULT NULL, documentation numeric DEFAULT NULL,
  othercharges numeric DEFAULT NULL, netamount numeric DEFAULT NULL, financialyear text DEFAULT NULL,
  createdby bigint DEFAULT NULL, createddate text DEFAULT NULL, modifyby bigint DEFAULT NULL,
  modifydate text DEFAULT NULL, optype text DEFAULT NULL,
  shipperid bigint DEFAULT NULL, shipmode text DEFAULT NULL, countryid bigint DEFAULT NULL,
  shipmentdate text DEFAULT NULL, estimateddate text DEFAULT NULL, totalamount numeric DEFAULT NULL,
  totaldisc numeric DEFAULT NULL, totalduty numeric DEFAULT NULL, totalotherchrg numeric DEFAULT NULL,
  totalpayable numeric DEFAULT NULL, discper numeric DEFAULT NULL, discamt numeric DEFAULT NULL,
  vatper numeric DEFAULT NULL, vatamt numeric DEFAULT NULL, otherchrg numeric DEFAULT NULL,
  netamt numeric DEFAULT NULL, manifestid bigint DEFAULT NULL, containerid bigint DEFAULT NULL,
  clrrate numeric DEFAULT NULL, whrate numeric DEFAULT NULL, slrate numeric DEFAULT NULL,
  clrothchg numeric DEFAULT NULL, whothchg numeric DEFAULT NULL, slothchg numeric DEFAULT NULL,
  clrtaxper numeric DEFAULT NULL, whtaxper numeric DEFAULT NULL, sltaxper numeric DEFAULT NULL,
  clrtaxamt numeric DEFAULT NULL, whtaxamt numeric DEFAULT NULL, sltaxamt numeric DEFAULT NULL,
  clrsplitamt numeric DEFAULT NULL, whsplitamt numeric DEFAULT NULL, slsplitamt numeric DEFAULT NULL,
  INOUT poid bigint DEFAULT NULL, INOUT purchaseid bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
  IF optype = 'New' THEN
    INSERT INTO tbl_cargo_purchase_hdr (pono, podate, purchaseinvno, purchaseinvdate, companyid, branchid,
      forwarderid, remarks, grossamount, clearing, transport, documentation, othercharges, netamount,
      financialyear, createdby, createddate, modifyby, modifydate, shipperid, shipmode, countryid, shipmentdate,
      estimateddate, totalamount, totaldisc, totalduty, totalotherchrg, totalpayable, discper, discamt, vatper,
      vatamt, otherchrg, netamt, manifestid, containerid, clrrate, whrate, slrate, clrothchg, whothchg, slothchg,
      clrtaxper, whtaxper, sltaxper, clrtaxamt, whtaxamt, sltaxamt, clrsplitamt, whsplitamt, slsplitamt)
    VALUES (pono, podate, purchaseinvno, purchaseinvdate, companyid, branchid, forwarderid, remarks, grossamount,
      clearing, transport, documentation, othercharges, netamount, financialyear, createdby, createddate,
      modifyby, modifydate, shipperid, shipmode, countryid, shipmentdate, estimateddate, totalamount, totaldisc,
      totalduty, totalotherchrg, totalpayable, discper, discamt, vatper, vatamt, otherchrg, netamt, manifestid,
      NULLIF(containerid, 0), clrrate, whrate, slrate, clrothchg, whothchg, slothchg, clrtaxper, whtaxper,
      sltaxper, clrtaxamt, whtaxamt, sltaxamt, clrsplitamt, whsplitamt, slsplitamt)
    RETURNING tbl_cargo_purchase_hdr.purchaseid INTO purchaseid;
    poid := purchaseid;
  ELSE
    purchaseid := COALESCE(purchaseid, poid);
    poid := purchaseid;
    DELETE FROM tbl_cargo_purchase_dtl d WHERE d.purchaseid = purchaseid;
    IF optype = 'Delete' THEN
      DELETE FROM tbl_cargo_purchase_hdr h WHERE h.purchaseid = purchaseid;
    ELSE
      UPDATE tbl_cargo_purchase_hdr h SET pono = pono, podate = podate, purchaseinvno = purchaseinvno,
        purchaseinvdate = purchaseinvdate, companyid = companyid, branchid = branchid, forwarderid = forwarderid,
        remarks = remarks, grossamount = grossamount, clearing = clearing, transport = transport,
        documentation = documentation, othercharges = othercharges, netamount = netamount,
        financialyear = financialyear, modifyby = modifyby, modifydate = modifydate, shipperid = shipperid,
        shipmode = shipmode, countryid = countryid, shipmentdate = shipmentdate, estimateddate = estimateddate,
        totalamount = totalamount, totaldisc = totaldisc, totalduty = totalduty, totalotherchrg = totalotherchrg,
        totalpayable = totalpayable, discper = discper, discamt = discamt, vatper = vatper, vatamt = vatamt,
        otherchrg = otherchrg, netamt = netamt, manifestid = manifestid, containerid = NULLIF(containerid, 0),
        clrrate = clrrate, whrate = whrate, slrate = slrate, clrothchg = clrothchg, whothchg = whothchg,
        slothchg = slothchg, clrtaxper = clrtaxper, whtaxper = whtaxper, sltaxper = sltaxper,
        clrtaxamt = clrtaxamt, whtaxamt = whtaxamt, sltaxamt = sltaxamt, clrsplitamt = clrsplitamt,
        whsplitamt = whsplitamt, slsplitamt = slsplitamt
      WHERE h.purchaseid = purchaseid;
    END IF;
  END IF;
END $$;

-- TransactionService.CargoPurchaseBillSave_Old (@Poid …) and CargoPurchaseBillSave (@PurchaseId …)
CREATE FUNCTION usptblcargopurchasedtlsave(
  poid bigint DEFAULT NULL, invoiceid bigint DEFAULT NULL, weight numeric DEFAULT NULL,
  rate numeric DEFAULT NULL, amount numeric DEFAULT NULL, remarks text DEFAULT NULL,
  optype text DEFAULT NULL,
  purchaseid bigint DEFAULT NULL, shipperid bigint DEFAULT NULL, bookorderid bigint DEFAULT NULL,
  totalamount numeric DEFAULT NULL, disc numeric DEFAULT NULL, duty numeric DEFAULT NULL,
  otherchrg numeric DEFAULT NULL, payableamt numeric DEFAULT NULL)
RETURNS void LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
  IF optype IS DISTINCT FROM 'Delete' THEN
    INSERT INTO tbl_cargo_purchase_dtl (purchaseid, invoiceid, weight, rate, amount, remarks, shipperid,
      bookorderid, totalamount, disc, duty, otherchrg, payableamt)
    VALUES (COALESCE(purchaseid, poid), invoiceid, weight, rate, amount, remarks, shipperid, bookorderid,
      totalamount, disc, duty, otherchrg, payableamt);
  END IF;
END $$;

------------------------------------------------------------------------------------------------------------
-- Travel purchase bill
------------------------------------------------------------------------------------------------------------
-- TransactionService.TravelPurchaseBillSave
CREATE FUNCTION usp_travelpurchasebillhdr_save(
  voucharno bigint DEFAULT NULL, vouchardate text DEFAULT NULL, companyid bigint DEFAULT NULL,
  branchid bigint DEFAULT NULL, agentid bigint DEFAULT NULL, purchasebillno text DEFAULT NULL,
  purcahsebilldate text DEFAULT NULL, remarks text DEFAULT NULL, grossamount numeric DEFAULT NULL,
  othercharges numeric DEFAULT NULL, netamount numeric DEFAULT NULL, createdby bigint DEFAULT NULL,
  createddate text DEFAULT NULL, modifyby bigint DEFAULT NULL, modifydate text DEFAULT NULL,
  discountamount numeric DEFAULT NULL, invoiceamount numeric DEFAULT NULL, outclose text DEFAULT NULL,
  financialyear text DEFAULT NULL, optype text DEFAULT NULL, INOUT voucharid bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
  IF optype = 'New' THEN
    INSERT INTO tbl_travel_purchase_bill_hdr (voucharno, vouchardate, companyid, branchid, agentid,
      purchasebillno, purcahsebilldate, remarks, grossamount, othercharges, netamount, createdby, createddate,
      modifyby, modifydate, discountamount, invoiceamount, outclose, financialyear)
    VALUES (voucharno, vouchardate, companyid, branchid, agentid, purchasebillno, purcahsebilldate, remarks,
      grossamount, othercharges, netamount, createdby, createddate, modifyby, modifydate, discountamount,
      invoiceamount, outclose, financialyear)
    RETURNING tbl_travel_purchase_bill_hdr.voucharid INTO voucharid;
  ELSE
    DELETE FROM tbl_travel_purchase_bill_dtl d WHERE d.voucharid = voucharid;
    IF optype = 'Delete' THEN
      DELETE FROM tbl_travel_purchase_bill_hdr h WHERE h.voucharid = voucharid;
    ELSE
      UPDATE tbl_travel_purchase_bill_hdr h SET voucharno = voucharno, vouchardate = vouchardate,
        companyid = companyid, branchid = branchid, agentid = agentid, purchasebillno = purchasebillno,
        purcahsebilldate = purcahsebilldate, remarks = remarks, grossamount = grossamount,
        othercharges = othercharges, netamount = netamount, modifyby = modifyby, modifydate = modifydate,
        discountamount = discountamount, invoiceamount = invoiceamount, outclose = outclose,
        financialyear = financialyear
      WHERE h.voucharid = voucharid;
    END IF;
  END IF;
END $$;

-- TransactionService.TravelPurchaseBillSave
CREATE FUNCTION usp_tbltravelpurchasebilldtl_save(
  voucharid bigint DEFAULT NULL, bookingid bigint DEFAULT NULL, discamtdtl numeric DEFAULT NULL,
  invamtdtl numeric DEFAULT NULL, remarks text DEFAULT NULL, basefare numeric DEFAULT NULL,
  optype text DEFAULT NULL)
RETURNS void LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
  IF optype IS DISTINCT FROM 'Delete' THEN
    INSERT INTO tbl_travel_purchase_bill_dtl (voucharid, bookingid, discamtdtl, invamtdtl, remarks, basefare)
    VALUES (voucharid, bookingid, discamtdtl, invamtdtl, remarks, basefare);
  END IF;
END $$;

------------------------------------------------------------------------------------------------------------
-- Destination clearance
------------------------------------------------------------------------------------------------------------
-- TransactionService.DestinationClearSave
CREATE FUNCTION usp_destclearance_hdrsave(
  invno text DEFAULT NULL, invdate text DEFAULT NULL, destno bigint DEFAULT NULL, destdate text DEFAULT NULL,
  companyid bigint DEFAULT NULL, forwarderid bigint DEFAULT NULL, branchid bigint DEFAULT NULL,
  billid bigint DEFAULT NULL, transport numeric DEFAULT NULL, documentation numeric DEFAULT NULL,
  clearing numeric DEFAULT NULL, vat numeric DEFAULT NULL, duty numeric DEFAULT NULL,
  airlinechrg numeric DEFAULT NULL, othercharges numeric DEFAULT NULL, netamount numeric DEFAULT NULL,
  financialyear text DEFAULT NULL, createdby bigint DEFAULT NULL, createddate text DEFAULT NULL,
  modifyby bigint DEFAULT NULL, modifydate text DEFAULT NULL, optype text DEFAULT NULL,
  INOUT destid bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
  IF optype = 'New' THEN
    INSERT INTO tbl_dest_clearance_hdr (invno, invdate, destno, destdate, companyid, forwarderid, branchid, billid,
      transport, documentation, clearing, vat, duty, airlinechrg, othercharges, netamount, financialyear,
      createdby, createddate, modifyby, modifydate)
    VALUES (invno, invdate, destno, destdate, companyid, forwarderid, branchid, billid, transport, documentation,
      clearing, vat, duty, airlinechrg, othercharges, netamount, financialyear, createdby, createddate, modifyby,
      modifydate)
    RETURNING tbl_dest_clearance_hdr.destid INTO destid;
  ELSIF optype = 'Delete' THEN
    DELETE FROM tbl_dest_clearance_hdr h WHERE h.destid = destid;
  ELSE
    UPDATE tbl_dest_clearance_hdr h SET invno = invno, invdate = invdate, destno = destno, destdate = destdate,
      companyid = companyid, forwarderid = forwarderid, branchid = branchid, billid = billid,
      transport = transport, documentation = documentation, clearing = clearing, vat = vat, duty = duty,
      airlinechrg = airlinechrg, othercharges = othercharges, netamount = netamount,
      financialyear = financialyear, modifyby = modifyby, modifydate = modifydate
    WHERE h.destid = destid;
  END IF;
END $$;

------------------------------------------------------------------------------------------------------------
-- Journal
------------------------------------------------------------------------------------------------------------
-- TransactionService.JournalSave
CREATE FUNCTION usp_journalhdrsave(
  journalno bigint DEFAULT NULL, journaldate text DEFAULT NULL, postingdate text DEFAULT NULL,
  companyid bigint DEFAULT NULL, branchid bigint DEFAULT NULL, totaldebit numeric DEFAULT NULL,
  totalcredit numeric DEFAULT NULL, narration text DEFAULT NULL, createdby bigint DEFAULT NULL,
  createddate text DEFAULT NULL, modifyby bigint DEFAULT NULL, modifydate text DEFAULT NULL,
  optype text DEFAULT NULL, INOUT journalid bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
  IF optype = 'New' THEN
    INSERT INTO tbl_journal_hdr (journalno, journaldate, postingdate, companyid, branchid, totaldebit,
      totalcredit, narration, createdby, createddate, modifyby, modifydate)
    VALUES (journalno, journaldate, postingdate, companyid, branchid, totaldebit, totalcredit, narration,
      createdby, createddate, modifyby, modifydate)
    RETURNING tbl_journal_hdr.journalid INTO journalid;
  ELSE
    DELETE FROM tbl_journal_dtl d WHERE d.journalid = journalid;
    IF optype = 'Delete' THEN
      DELETE FROM tbl_journal_hdr h WHERE h.journalid = journalid;
    ELSE
      UPDATE tbl_journal_hdr h SET journalno = journalno, journaldate = journaldate, postingdate = postingdate,
        companyid = companyid, branchid = branchid, totaldebit = totaldebit, totalcredit = totalcredit,
        narration = narration, modifyby = modifyby, modifydate = modifydate
      WHERE h.journalid = journalid;
    END IF;
  END IF;
END $$;

-- TransactionService.JournalSave
CREATE FUNCTION usp_journaldtlsave(
  journalid bigint DEFAULT NULL, ledgerid bigint DEFAULT NULL, amttype text DEFAULT NULL,
  particulars text DEFAULT NULL, debitamount numeric DEFAULT NULL, creditamount numeric DEFAULT NULL,
  optype text DEFAULT NULL)
RETURNS void LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
  IF optype IS DISTINCT FROM 'Delete' THEN
    INSERT INTO tbl_journal_dtl (journalid, ledgerid, amttype, particulars, debitamount, creditamount)
    VALUES (journalid, ledgerid, amttype, particulars, debitamount, creditamount);
  END IF;
END $$;

------------------------------------------------------------------------------------------------------------
-- Cargo booking order (new form)
------------------------------------------------------------------------------------------------------------
-- TransactionService.CargoBookingOrderSave_New
CREATE FUNCTION usp_cargobooking_hdr_save(
  bookorderno bigint DEFAULT NULL, prebookorderid bigint DEFAULT NULL, bookdate text DEFAULT NULL,
  companyid bigint DEFAULT NULL, branchid bigint DEFAULT NULL, customerid bigint DEFAULT NULL,
  shipperlinerid bigint DEFAULT NULL, countryid bigint DEFAULT NULL, sourceid bigint DEFAULT NULL,
  shipmode text DEFAULT NULL, totalcbm numeric DEFAULT NULL, totalweight numeric DEFAULT NULL,
  noofbox numeric DEFAULT NULL, basicamount numeric DEFAULT NULL, pickupmiles numeric DEFAULT NULL,
  pickupcharges numeric DEFAULT NULL, packingcharges numeric DEFAULT NULL, profitamount numeric DEFAULT NULL,
  payableamount numeric DEFAULT NULL, pickupreqd text DEFAULT NULL, pickupbranchid bigint DEFAULT NULL,
  pickupaddress text DEFAULT NULL, pickupdate text DEFAULT NULL, pickuptime text DEFAULT NULL,
  parcelcollected text DEFAULT NULL, sname text DEFAULT NULL, sadd1 text DEFAULT NULL,
  sadd2 text DEFAULT NULL, scity text DEFAULT NULL, scountry text DEFAULT NULL, scontactno text DEFAULT NULL,
  semailid text DEFAULT NULL, rname text DEFAULT NULL, radd1 text DEFAULT NULL, radd2 text DEFAULT NULL,
  rcity text DEFAULT NULL, rcountry text DEFAULT NULL, rcontactno text DEFAULT NULL,
  remailid text DEFAULT NULL, createdby bigint DEFAULT NULL, createdon text DEFAULT NULL,
  modifiedby bigint DEFAULT NULL, modifiedon text DEFAULT NULL, fiscalyear text DEFAULT NULL,
  postalcode text DEFAULT NULL, sadd3 text DEFAULT NULL, senstateid bigint DEFAULT NULL,
  senpincode text DEFAULT NULL, radd3 text DEFAULT NULL, recstateid bigint DEFAULT NULL,
  recpincode text DEFAULT NULL, sencountryid bigint DEFAULT NULL, reccountryid bigint DEFAULT NULL,
  online_cargo_id bigint DEFAULT NULL, salesexcutiveid bigint DEFAULT NULL, altersenno text DEFAULT NULL,
  alterrecno text DEFAULT NULL, idcardtype integer DEFAULT NULL, idcardno text DEFAULT NULL,
  idcardtypebackimage integer DEFAULT NULL, idcardnobackimage text DEFAULT NULL, nic_no text DEFAULT NULL,
  optype text DEFAULT NULL, INOUT bookorderid bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
  IF optype = 'New' THEN
    INSERT INTO tbl_cargo_booking_hdr (bookorderno, prebookorderid, bookdate, companyid, branchid, customerid,
      shipperlinerid, countryid, sourceid, shipmode, totalcbm, totalweight, noofbox, basicamount, pickupmiles,
      pickupcharges, packingcharges, profitamount, payableamount, pickupreqd, pickupbranchid, pickupaddress,
      pickupdate, pickuptime, parcelcollected, sname, sadd1, sadd2, scity, scountry, scontactno, semailid, rname,
      radd1, radd2, rcity, rcountry, rcontactno, remailid, createdby, createdon, modifiedby, modifiedon,
      fiscalyear, postalcode, sadd3, senstateid, senpincode, radd3, recstateid, recpincode, sencountryid,
      reccountryid, online_cargo_id, salesexcutiveid, altersenno, alterrecno, idcardtype, idcardno,
      idcardtypebackimage, idcardnobackimage, nic_no)
    VALUES (bookorderno, prebookorderid, bookdate, companyid, branchid, customerid, shipperlinerid, countryid,
      sourceid, shipmode, totalcbm, totalweight, noofbox, basicamount, pickupmiles, pickupcharges,
      packingcharges, profitamount, payableamount, pickupreqd, pickupbranchid, pickupaddress, pickupdate,
      pickuptime, parcelcollected, sname, sadd1, sadd2, scity, scountry, scontactno, semailid, rname, radd1,
      radd2, rcity, rcountry, rcontactno, remailid, createdby, createdon, modifiedby, modifiedon, fiscalyear,
      postalcode, sadd3, senstateid, senpincode, radd3, recstateid, recpincode, sencountryid, reccountryid,
      online_cargo_id, salesexcutiveid, altersenno, alterrecno, idcardtype, idcardno, idcardtypebackimage,
      idcardnobackimage, nic_no)
    RETURNING tbl_cargo_booking_hdr.bookorderid INTO bookorderid;
  ELSIF optype = 'Delete' THEN
    DELETE FROM tbl_cargo_booking_dtl d WHERE d.bookorderid = bookorderid;
    DELETE FROM tbl_cargo_booking_goods g WHERE g.bookorderid = bookorderid;
    DELETE FROM tbl_cargo_booking_tracking t WHERE t.bookorderid = bookorderid;
    DELETE FROM tbl_cargo_booking_hdr h WHERE h.bookorderid = bookorderid;
  ELSE
    -- details keep their ids (manifests name them); goods rows are sent again whole
    DELETE FROM tbl_cargo_booking_goods g WHERE g.bookorderid = bookorderid;
    UPDATE tbl_cargo_booking_hdr h SET bookorderno = bookorderno, prebookorderid = prebookorderid,
      bookdate = bookdate, companyid = companyid, branchid = branchid, customerid = customerid,
      shipperlinerid = shipperlinerid, countryid = countryid, sourceid = sourceid, shipmode = shipmode,
      totalcbm = totalcbm, totalweight = totalweight, noofbox = noofbox, basicamount = basicamount,
      pickupmiles = pickupmiles, pickupcharges = pickupcharges, packingcharges = packingcharges,
      profitamount = profitamount, payableamount = payableamount, pickupreqd = pickupreqd,
      pickupbranchid = pickupbranchid, pickupaddress = pickupaddress, pickupdate = pickupdate,
      pickuptime = pickuptime, parcelcollected = parcelcollected, sname = sname, sadd1 = sadd1, sadd2 = sadd2,
      scity = scity, scountry = scountry, scontactno = scontactno, semailid = semailid, rname = rname,
      radd1 = radd1, radd2 = radd2, rcity = rcity, rcountry = rcountry, rcontactno = rcontactno,
      remailid = remailid, modifiedby = modifiedby, modifiedon = modifiedon, fiscalyear = fiscalyear,
      postalcode = postalcode, sadd3 = sadd3, senstateid = senstateid, senpincode = senpincode, radd3 = radd3,
      recstateid = recstateid, recpincode = recpincode, sencountryid = sencountryid,
      reccountryid = reccountryid, online_cargo_id = online_cargo_id, salesexcutiveid = salesexcutiveid,
      altersenno = altersenno, alterrecno = alterrecno, idcardtype = idcardtype, idcardno = idcardno,
      idcardtypebackimage = idcardtypebackimage, idcardnobackimage = idcardnobackimage, nic_no = nic_no
    WHERE h.bookorderid = bookorderid;
  END IF;
END $$;

-- TransactionService.CargoBookingOrderSave_New (@BookDtlId output: the detail's id, read for its tracking row)
CREATE FUNCTION usp_cargobooking_dtl_save(
  bookorderid bigint DEFAULT NULL, boxselect text DEFAULT NULL, cboxtypeid bigint DEFAULT NULL,
  cboxtype text DEFAULT NULL, cboxsizeid bigint DEFAULT NULL, cboxsize text DEFAULT NULL,
  cboxlength numeric DEFAULT NULL, cboxwidth numeric DEFAULT NULL, cboxheight numeric DEFAULT NULL,
  dimension text DEFAULT NULL, noofbox bigint DEFAULT NULL, qty numeric DEFAULT NULL,
  cbcm numeric DEFAULT NULL, cbm numeric DEFAULT NULL, actweight numeric DEFAULT NULL,
  billweight numeric DEFAULT NULL, rateper text DEFAULT NULL, rate numeric DEFAULT NULL,
  duty numeric DEFAULT NULL, profit numeric DEFAULT NULL, amount numeric DEFAULT NULL,
  gooddescription text DEFAULT NULL, slno bigint DEFAULT NULL, ismanifested text DEFAULT NULL,
  online_cargo_dtl_id bigint DEFAULT NULL, bagdtlid bigint DEFAULT NULL, optype text DEFAULT NULL,
  INOUT bookdtlid bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
  IF optype = 'Delete' THEN
    DELETE FROM tbl_cargo_booking_dtl d WHERE d.bookdtlid = bookdtlid;
  ELSIF optype = 'New' OR COALESCE(bookdtlid, 0) = 0 THEN
    INSERT INTO tbl_cargo_booking_dtl (bookorderid, boxselect, cboxtypeid, cboxtype, cboxsizeid, cboxsize,
      cboxlength, cboxwidth, cboxheight, dimension, noofbox, qty, cbcm, cbm, actweight, billweight, rateper,
      rate, duty, profit, amount, gooddescription, slno, ismanifested, online_cargo_dtl_id, bagdtlid)
    VALUES (bookorderid, boxselect, cboxtypeid, cboxtype, cboxsizeid, cboxsize, cboxlength, cboxwidth,
      cboxheight, dimension, noofbox, qty, cbcm, cbm, actweight, billweight, rateper, rate, duty, profit, amount,
      gooddescription, slno, ismanifested, online_cargo_dtl_id, bagdtlid)
    RETURNING tbl_cargo_booking_dtl.bookdtlid INTO bookdtlid;
  ELSE
    UPDATE tbl_cargo_booking_dtl d SET bookorderid = bookorderid, boxselect = boxselect, cboxtypeid = cboxtypeid,
      cboxtype = cboxtype, cboxsizeid = cboxsizeid, cboxsize = cboxsize, cboxlength = cboxlength,
      cboxwidth = cboxwidth, cboxheight = cboxheight, dimension = dimension, noofbox = noofbox, qty = qty,
      cbcm = cbcm, cbm = cbm, actweight = actweight, billweight = billweight, rateper = rateper, rate = rate,
      duty = duty, profit = profit, amount = amount, gooddescription = gooddescription, slno = slno,
      ismanifested = ismanifested, online_cargo_dtl_id = online_cargo_dtl_id, bagdtlid = bagdtlid
    WHERE d.bookdtlid = bookdtlid;
  END IF;
END $$;

-- TransactionService.CargoBookingOrderSave_New (one tracking row per booking detail)
CREATE FUNCTION usp_cargobookingtracking(
  booktrackdate text DEFAULT NULL, booktracktime text DEFAULT NULL, bookorderid bigint DEFAULT NULL,
  booking_dtl_id bigint DEFAULT NULL, updatedon text DEFAULT NULL, updatedby bigint DEFAULT NULL,
  optype text DEFAULT NULL)
RETURNS void LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
  DELETE FROM tbl_cargo_booking_tracking t WHERE t.bookorderid = bookorderid AND t.booking_dtl_id = booking_dtl_id;
  IF optype IS DISTINCT FROM 'Delete' THEN
    INSERT INTO tbl_cargo_booking_tracking (bookorderid, booking_dtl_id, booktrackdate, booktracktime, updatedon,
      updatedby)
    VALUES (bookorderid, booking_dtl_id, booktrackdate, booktracktime, updatedon, updatedby);
  END IF;
END $$;

-- TransactionService.UpdateBookingBNumberCargo (from CargoBookingOrderSave_New): a B number for a booking without one
CREATE FUNCTION usp_cargo_bnumberupdate(bookorderid bigint DEFAULT NULL)
RETURNS void LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
  UPDATE tbl_cargo_booking_hdr h SET bnumber = 'B' || h.bookorderid
  WHERE h.bookorderid = bookorderid AND COALESCE(h.bnumber, '') = '';
END $$;

------------------------------------------------------------------------------------------------------------
-- Pre-bookings
------------------------------------------------------------------------------------------------------------
-- TransactionService.CourierPreBookingOrderSave
CREATE FUNCTION usp_courierprebooking_hdr_save(
  prebookorderno bigint DEFAULT NULL, prebookdate text DEFAULT NULL, companyid bigint DEFAULT NULL,
  branchid bigint DEFAULT NULL, customerid bigint DEFAULT NULL, shipperlinerid bigint DEFAULT NULL,
  countryid bigint DEFAULT NULL, sourceid bigint DEFAULT NULL, shipmode text DEFAULT NULL,
  pickupmiles numeric DEFAULT NULL, pickupcharges numeric DEFAULT NULL, pickupreqd text DEFAULT NULL,
  pickupbranchid bigint DEFAULT NULL, pickupaddress text DEFAULT NULL, pickupdate text DEFAULT NULL,
  pickuptime text DEFAULT NULL, parcelcollected text DEFAULT NULL, sname text DEFAULT NULL,
  sadd1 text DEFAULT NULL, sadd2 text DEFAULT NULL, scity text DEFAULT NULL, scountry text DEFAULT NULL,
  sencountryid bigint DEFAULT NULL, scontactno text DEFAULT NULL, semailid text DEFAULT NULL,
  rname text DEFAULT NULL, radd1 text DEFAULT NULL, radd2 text DEFAULT NULL, rcity text DEFAULT NULL,
  rcountry text DEFAULT NULL, reccountryid bigint DEFAULT NULL, rcontactno text DEFAULT NULL,
  remailid text DEFAULT NULL, createdby bigint DEFAULT NULL, createdon text DEFAULT NULL,
  modifiedby bigint DEFAULT NULL, modifiedon text DEFAULT NULL, fiscalyear text DEFAULT NULL,
  postalcode text DEFAULT NULL, satlno text DEFAULT NULL, ratlno text DEFAULT NULL, remark text DEFAULT NULL,
  sadd3 text DEFAULT NULL, sencntrycode text DEFAULT NULL, senstateid bigint DEFAULT NULL,
  senpincode text DEFAULT NULL, radd3 text DEFAULT NULL, reccntrycode text DEFAULT NULL,
  recstateid bigint DEFAULT NULL, recpincode text DEFAULT NULL, prepaymode text DEFAULT NULL,
  predoctype text DEFAULT NULL, prezoneid bigint DEFAULT NULL, optype text DEFAULT NULL,
  INOUT prebookorderid bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
  IF optype = 'New' THEN
    INSERT INTO tbl_courier_prebooking_hdr (prebookorderno, prebookdate, companyid, branchid, customerid,
      shipperlinerid, countryid, sourceid, shipmode, pickupmiles, pickupcharges, pickupreqd, pickupbranchid,
      pickupaddress, pickupdate, pickuptime, parcelcollected, sname, sadd1, sadd2, scity, scountry, sencountryid,
      scontactno, semailid, rname, radd1, radd2, rcity, rcountry, reccountryid, rcontactno, remailid, createdby,
      createdon, modifiedby, modifiedon, fiscalyear, postalcode, satlno, ratlno, remark, sadd3, sencntrycode,
      senstateid, senpincode, radd3, reccntrycode, recstateid, recpincode, prepaymode, predoctype, prezoneid)
    VALUES (prebookorderno, prebookdate, companyid, branchid, customerid, shipperlinerid, countryid, sourceid,
      shipmode, pickupmiles, pickupcharges, pickupreqd, pickupbranchid, pickupaddress, pickupdate, pickuptime,
      parcelcollected, sname, sadd1, sadd2, scity, scountry, sencountryid, scontactno, semailid, rname, radd1,
      radd2, rcity, rcountry, reccountryid, rcontactno, remailid, createdby, createdon, modifiedby, modifiedon,
      fiscalyear, postalcode, satlno, ratlno, remark, sadd3, sencntrycode, senstateid, senpincode, radd3,
      reccntrycode, recstateid, recpincode, prepaymode, predoctype, prezoneid)
    RETURNING tbl_courier_prebooking_hdr.prebookorderid INTO prebookorderid;
  ELSIF optype = 'Delete' THEN
    DELETE FROM tbl_courier_prebooking_hdr h WHERE h.prebookorderid = prebookorderid;
  ELSE
    UPDATE tbl_courier_prebooking_hdr h SET prebookorderno = prebookorderno, prebookdate = prebookdate,
      companyid = companyid, branchid = branchid, customerid = customerid, shipperlinerid = shipperlinerid,
      countryid = countryid, sourceid = sourceid, shipmode = shipmode, pickupmiles = pickupmiles,
      pickupcharges = pickupcharges, pickupreqd = pickupreqd, pickupbranchid = pickupbranchid,
      pickupaddress = pickupaddress, pickupdate = pickupdate, pickuptime = pickuptime,
      parcelcollected = parcelcollected, sname = sname, sadd1 = sadd1, sadd2 = sadd2, scity = scity,
      scountry = scountry, sencountryid = sencountryid, scontactno = scontactno, semailid = semailid,
      rname = rname, radd1 = radd1, radd2 = radd2, rcity = rcity, rcountry = rcountry,
      reccountryid = reccountryid, rcontactno = rcontactno, remailid = remailid, modifiedby = modifiedby,
      modifiedon = modifiedon, fiscalyear = fiscalyear, postalcode = postalcode, satlno = satlno,
      ratlno = ratlno, remark = remark, sadd3 = sadd3, sencntrycode = sencntrycode, senstateid = senstateid,
      senpincode = senpincode, radd3 = radd3, reccntrycode = reccntrycode, recstateid = recstateid,
      recpincode = recpincode, prepaymode = prepaymode, predoctype = predoctype, prezoneid = prezoneid
    WHERE h.prebookorderid = prebookorderid;
  END IF;
END $$;

-- TransactionService.CargoPreBookingOrderSave
CREATE FUNCTION usp_cargoprebooking_hdr_save(
  prebookorderno bigint DEFAULT NULL, prebookdate text DEFAULT NULL, companyid bigint DEFAULT NULL,
  branchid bigint DEFAULT NULL, customerid bigint DEFAULT NULL, shipperlinerid bigint DEFAULT NULL,
  countryid bigint DEFAULT NULL, sourceid bigint DEFAULT NULL, shipmode text DEFAULT NULL,
  pickupmiles numeric DEFAULT NULL, pickupcharges numeric DEFAULT NULL, pickupreqd text DEFAULT NULL,
  pickupbranchid bigint DEFAULT NULL, pickupaddress text DEFAULT NULL, pickupdate text DEFAULT NULL,
  pickuptime text DEFAULT NULL, parcelcollected text DEFAULT NULL, sname text DEFAULT NULL,
  sadd1 text DEFAULT NULL, sadd2 text DEFAULT NULL, scity text DEFAULT NULL, scountry text DEFAULT NULL,
  scontactno text DEFAULT NULL, semailid text DEFAULT NULL, rname text DEFAULT NULL, radd1 text DEFAULT NULL,
  radd2 text DEFAULT NULL, rcity text DEFAULT NULL, rcountry text DEFAULT NULL, rcontactno text DEFAULT NULL,
  remailid text DEFAULT NULL, createdby bigint DEFAULT NULL, createdon text DEFAULT NULL,
  modifiedby bigint DEFAULT NULL, modifiedon text DEFAULT NULL, fiscalyear text DEFAULT NULL,
  postalcode text DEFAULT NULL, satlno text DEFAULT NULL, ratlno text DEFAULT NULL, remark text DEFAULT NULL,
  sadd3 text DEFAULT NULL, senstateid bigint DEFAULT NULL, senpincode text DEFAULT NULL,
  radd3 text DEFAULT NULL, recstateid bigint DEFAULT NULL, recpincode text DEFAULT NULL,
  sencountryid bigint DEFAULT NULL, reccountryid bigint DEFAULT NULL, optype text DEFAULT NULL,
  INOUT prebookorderid bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
  IF optype = 'New' THEN
    INSERT INTO tbl_cargo_prebooking_hdr (prebookorderno, prebookdate, companyid, branchid, customerid,
      shipperlinerid, countryid, sourceid, shipmode, pickupmiles, pickupcharges, pickupreqd, pickupbranchid,
      pickupaddress, pickupdate, pickuptime, parcelcollected, sname, sadd1, sadd2, scity, scountry, scontactno,
      semailid, rname, radd1, radd2, rcity, rcountry, rcontactno, remailid, createdby, createdon, modifiedby,
      modifiedon, fiscalyear, postalcode, satlno, ratlno, remark, sadd3, senstateid, senpincode, radd3,
      recstateid, recpincode, sencountryid, reccountryid)
    VALUES (prebookorderno, prebookdate, companyid, branchid, customerid, shipperlinerid, countryid, sourceid,
      shipmode, pickupmiles, pickupcharges, pickupreqd, pickupbranchid, pickupaddress, pickupdate, pickuptime,
      parcelcollected, sname, sadd1, sadd2, scity, scountry, scontactno, semailid, rname, radd1, radd2, rcity,
      rcountry, rcontactno, remailid, createdby, createdon, modifiedby, modifiedon, fiscalyear, postalcode,
      satlno, ratlno, remark, sadd3, senstateid, senpincode, radd3, recstateid, recpincode, sencountryid,
      reccountryid)
    RETURNING tbl_cargo_prebooking_hdr.prebookorderid INTO prebookorderid;
  ELSIF optype = 'Delete' THEN
    DELETE FROM tbl_cargo_prebooking_hdr h WHERE h.prebookorderid = prebookorderid;
  ELSE
    UPDATE tbl_cargo_prebooking_hdr h SET prebookorderno = prebookorderno, prebookdate = prebookdate,
      companyid = companyid, branchid = branchid, customerid = customerid, shipperlinerid = shipperlinerid,
      countryid = countryid, sourceid = sourceid, shipmode = shipmode, pickupmiles = pickupmiles,
      pickupcharges = pickupcharges, pickupreqd = pickupreqd, pickupbranchid = pickupbranchid,
      pickupaddress = pickupaddress, pickupdate = pickupdate, pickuptime = pickuptime,
      parcelcollected = parcelcollected, sname = sname, sadd1 = sadd1, sadd2 = sadd2, scity = scity,
      scountry = scountry, scontactno = scontactno, semailid = semailid, rname = rname, radd1 = radd1,
      radd2 = radd2, rcity = rcity, rcountry = rcountry, rcontactno = rcontactno, remailid = remailid,
      modifiedby = modifiedby, modifiedon = modifiedon, fiscalyear = fiscalyear, postalcode = postalcode,
      satlno = satlno, ratlno = ratlno, remark = remark, sadd3 = sadd3, senstateid = senstateid,
      senpincode = senpincode, radd3 = radd3, recstateid = recstateid, recpincode = recpincode,
      sencountryid = sencountryid, reccountryid = reccountryid
    WHERE h.prebookorderid = prebookorderid;
  END IF;
END $$;

------------------------------------------------------------------------------------------------------------
-- Bag numbers
------------------------------------------------------------------------------------------------------------
-- TransactionService.BagNumberSave (@CreatedBy/@CreatedOn on New, @ModifiedBy/@ModifiedOn otherwise)
CREATE FUNCTION usp_bagnumberhdrsave(
  bagno bigint DEFAULT NULL, bagdate text DEFAULT NULL, companyid bigint DEFAULT NULL,
  branchid bigint DEFAULT NULL, shipperid bigint DEFAULT NULL, shiptype text DEFAULT NULL,
  createdby bigint DEFAULT NULL, createdon text DEFAULT NULL, modifiedby bigint DEFAULT NULL,
  modifiedon text DEFAULT NULL, financialyear text DEFAULT NULL, optype text DEFAULT NULL,
  INOUT bagnoid bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
  IF optype = 'New' THEN
    INSERT INTO tbl_bag_number_hdr (bagno, bagdate, companyid, branchid, shipperid, shiptype, createdby, createdon,
      financialyear)
    VALUES (bagno, bagdate, companyid, branchid, shipperid, shiptype, createdby, createdon, financialyear)
    RETURNING tbl_bag_number_hdr.bagnoid INTO bagnoid;
  ELSIF optype = 'Delete' THEN
    DELETE FROM tbl_bag_number_dtl d WHERE d.bagnoid = bagnoid;
    DELETE FROM tbl_bag_number_hdr h WHERE h.bagnoid = bagnoid;
  ELSE
    UPDATE tbl_bag_number_hdr h SET bagno = bagno, bagdate = bagdate, companyid = companyid, branchid = branchid,
      shipperid = shipperid, shiptype = shiptype, modifiedby = modifiedby, modifiedon = modifiedon,
      financialyear = financialyear
    WHERE h.bagnoid = bagnoid;
  END IF;
END $$;

-- TransactionService.BagNumberSave (@BagDtlID is sent as text: '' or 0 for a new row)
CREATE FUNCTION usp_bagnumberdtlsave(
  bagnoid bigint DEFAULT NULL, bookorderid bigint DEFAULT NULL, bookdtlid bigint DEFAULT NULL,
  bagdtlid text DEFAULT NULL, optype text DEFAULT NULL)
RETURNS void LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
  IF optype = 'Delete' THEN
    DELETE FROM tbl_bag_number_dtl d WHERE d.bagdtlid = NULLIF(bagdtlid, '')::bigint;
  ELSIF optype = 'New' OR COALESCE(NULLIF(bagdtlid, '')::bigint, 0) = 0 THEN
    INSERT INTO tbl_bag_number_dtl (bagnoid, bookorderid, bookdtlid) VALUES (bagnoid, bookorderid, bookdtlid);
  ELSE
    UPDATE tbl_bag_number_dtl d SET bagnoid = bagnoid, bookorderid = bookorderid, bookdtlid = bookdtlid
    WHERE d.bagdtlid = NULLIF(bagdtlid, '')::bigint;
  END IF;
END $$;

-- Group H: money transfer (MoneyTransfer.asmx.cs): banks, source companies, customer payments,
-- sender bookings, bank receipts and their details, received-amount updates, agents.

DROP FUNCTION IF EXISTS moneytransferbankmaster_save CASCADE;
DROP FUNCTION IF EXISTS moneytransfersourcecompanymaster_save CASCADE;
DROP FUNCTION IF EXISTS moneytransfercustomerpayment_transaction_save CASCADE;
DROP FUNCTION IF EXISTS moneytransfersenderbookingsave CASCADE;
DROP FUNCTION IF EXISTS moneytransferbankreceipt_transaction_save CASCADE;
DROP FUNCTION IF EXISTS moneytransferbankreceiptdetail_transaction_save CASCADE;
DROP FUNCTION IF EXISTS moneytransfercustomerpaymentreceived_transaction_update CASCADE;
DROP FUNCTION IF EXISTS moneytransfercustomerpaymenttotalreceived_transaction_update CASCADE;
DROP FUNCTION IF EXISTS forexagentmaster_save CASCADE;

DROP TABLE IF EXISTS tbl_mt_bank CASCADE;
DROP TABLE IF EXISTS tbl_mt_source_company CASCADE;
DROP TABLE IF EXISTS tbl_mt_customer_payment CASCADE;
DROP TABLE IF EXISTS tbl_mt_sender_booking CASCADE;
DROP TABLE IF EXISTS tbl_mt_bank_receipt CASCADE;
DROP TABLE IF EXISTS tbl_mt_bank_receipt_dtl CASCADE;
DROP TABLE IF EXISTS tbl_mt_agent CASCADE;

CREATE TABLE tbl_mt_bank (
    bankid        bigserial PRIMARY KEY,
    bankcode      text,
    bankname      text,
    branch        text,
    ifsccode      text,
    address       text,
    city          text,
    contactno     text,
    active        bigint,
    createdby     text,
    createddate   text,
    modifiedby    text,
    modifieddate  text,
    financialyear text
);

CREATE TABLE tbl_mt_source_company (
    companyid     bigserial PRIMARY KEY,
    companycode   text,
    companyname   text,
    address       text,
    city          text,
    contactno     text,
    active        bigint,
    createdby     text,
    createddate   text,
    modifiedby    text,
    modifieddate  text,
    financialyear text
);

CREATE TABLE tbl_mt_customer_payment (
    paymentid       bigserial PRIMARY KEY,
    paymentno       text,
    paymentdate     text,
    sourcecompanyid bigint,
    customername    text,
    customerid      text,
    address         text,
    city            text,
    contactno       text,
    idcardtype      bigint,
    idcardno        text,
    secretcode      text,
    amountpaid      numeric,
    amttobepaid     numeric,
    otherinfo       text,
    bank            text,
    paymode         text,
    branchid        bigint,
    companyid       bigint,
    createdby       text,
    createddate     text,
    modifiedby      text,
    modifieddate    text,
    financialyear   text,
    received        text,
    totalreceived   text
);

CREATE TABLE tbl_mt_sender_booking (
    transferid    bigserial PRIMARY KEY,
    transferno    bigint,
    transferdate  text,
    agentid       bigint,
    customerid    bigint,
    secretcode    text,
    bookedamt     numeric,
    serviceamt    numeric,
    totalamt      numeric,
    bname         text,
    bcontactno    text,
    baddress      text,
    bcity         text,
    companyid     text,
    branchid      text,
    bcountryid    bigint,
    bidprooftype  text,
    bidproofno    text,
    baccbranch    text,
    baccno        text,
    createdby     text,
    createddate   text,
    modifiedby    text,
    modifieddate  text,
    financialyear text
);

CREATE TABLE tbl_mt_bank_receipt (
    receiptid          bigserial PRIMARY KEY,
    receiptno          text,
    receiptdate        text,
    companyid          text,
    branchid           text,
    ccompanyid         text,
    transactionrefno   text,
    transactionrefdate text,
    bankid             text,
    amountreceived     text,
    alreadyreceived    text,
    balance            text,
    createdby          text,
    createddate        text,
    modifiedby         text,
    modifieddate       text
);

CREATE TABLE tbl_mt_bank_receipt_dtl (
    receiptdetailid bigserial PRIMARY KEY,
    receiptids      bigint,   -- the bank receipt header's id
    paymentid       bigint    -- the customer payment received
);

CREATE TABLE tbl_mt_agent (
    agentid       bigserial PRIMARY KEY,
    agentcode     text,
    agentname     text,
    address       text,
    city          text,
    state         text,
    contactno     text,
    pincode       text,
    active        bigint,
    agenttype     text,
    createdby     text,
    createddate   text,
    modifiedby    text,
    modifieddate  text,
    financialyear text
);

-- MoneyTransfer.MoneyTransferBankMasterSave
CREATE OR REPLACE FUNCTION moneytransferbankmaster_save(
    bankcode      text   DEFAULT NULL,
    bankname      text   DEFAULT NULL,
    branch        text   DEFAULT NULL,
    ifsccode      text   DEFAULT NULL,
    address       text   DEFAULT NULL,
    city          text   DEFAULT NULL,
    contactno     text   DEFAULT NULL,
    active        bigint DEFAULT NULL,
    createdby     text   DEFAULT NULL,
    createddate   text   DEFAULT NULL,
    modifiedby    text   DEFAULT NULL,
    modifieddate  text   DEFAULT NULL,
    financialyear text   DEFAULT NULL,
    optype        text   DEFAULT NULL,
    INOUT bankid  bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'New' THEN
        INSERT INTO tbl_mt_bank AS t (bankcode, bankname, branch, ifsccode, address, city, contactno, active,
                                      createdby, createddate, financialyear)
        VALUES (bankcode, bankname, branch, ifsccode, address, city, contactno, active, createdby, createddate, financialyear)
        RETURNING t.bankid INTO bankid;
    ELSIF upper(optype) = 'DELETE' THEN
        DELETE FROM tbl_mt_bank t WHERE t.bankid = bankid;
    ELSE
        UPDATE tbl_mt_bank t
           SET bankcode = bankcode, bankname = bankname, branch = branch, ifsccode = ifsccode, address = address, city = city,
               contactno = contactno, active = active, modifiedby = modifiedby, modifieddate = modifieddate, financialyear = financialyear
         WHERE t.bankid = bankid;
    END IF;
END;
$$;

-- MoneyTransfer.MoneyTransferSourceCompanyMasterSave
CREATE OR REPLACE FUNCTION moneytransfersourcecompanymaster_save(
    companycode     text   DEFAULT NULL,
    companyname     text   DEFAULT NULL,
    address         text   DEFAULT NULL,
    city            text   DEFAULT NULL,
    contactno       text   DEFAULT NULL,
    active          bigint DEFAULT NULL,
    createdby       text   DEFAULT NULL,
    createddate     text   DEFAULT NULL,
    modifiedby      text   DEFAULT NULL,
    modifieddate    text   DEFAULT NULL,
    financialyear   text   DEFAULT NULL,
    optype          text   DEFAULT NULL,
    INOUT companyid bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'New' THEN
        INSERT INTO tbl_mt_source_company AS t (companycode, companyname, address, city, contactno, active,
                                                createdby, createddate, financialyear)
        VALUES (companycode, companyname, address, city, contactno, active, createdby, createddate, financialyear)
        RETURNING t.companyid INTO companyid;
    ELSIF upper(optype) = 'DELETE' THEN
        DELETE FROM tbl_mt_source_company t WHERE t.companyid = companyid;
    ELSE
        UPDATE tbl_mt_source_company t
           SET companycode = companycode, companyname = companyname, address = address, city = city, contactno = contactno, active = active,
               modifiedby = modifiedby, modifieddate = modifieddate, financialyear = financialyear
         WHERE t.companyid = companyid;
    END IF;
END;
$$;

-- MoneyTransfer.MoneyTransferCustomerPaymentTransactionSave
CREATE OR REPLACE FUNCTION moneytransfercustomerpayment_transaction_save(
    paymentno       text    DEFAULT NULL,
    paymentdate     text    DEFAULT NULL,
    sourcecompanyid bigint  DEFAULT NULL,
    customername    text    DEFAULT NULL,
    customerid      text    DEFAULT NULL,
    address         text    DEFAULT NULL,
    city            text    DEFAULT NULL,
    contactno       text    DEFAULT NULL,
    idcardtype      bigint  DEFAULT NULL,
    idcardno        text    DEFAULT NULL,
    secretcode      text    DEFAULT NULL,
    amountpaid      numeric DEFAULT NULL,
    amttobepaid     numeric DEFAULT NULL,
    otherinfo       text    DEFAULT NULL,
    bank            text    DEFAULT NULL,
    paymode         text    DEFAULT NULL,
    branchid        bigint  DEFAULT NULL,
    companyid       bigint  DEFAULT NULL,
    createdby       text    DEFAULT NULL,
    createddate     text    DEFAULT NULL,
    modifiedby      text    DEFAULT NULL,
    modifieddate    text    DEFAULT NULL,
    financialyear   text    DEFAULT NULL,
    optype          text    DEFAULT NULL,
    INOUT paymentid bigint  DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'New' THEN
        INSERT INTO tbl_mt_customer_payment AS t (paymentno, paymentdate, sourcecompanyid, customername, customerid,
                    address, city, contactno, idcardtype, idcardno, secretcode, amountpaid, amttobepaid, otherinfo,
                    bank, paymode, branchid, companyid, createdby, createddate, financialyear)
        VALUES (paymentno, paymentdate, sourcecompanyid, customername, customerid, address, city, contactno, idcardtype, idcardno, secretcode, amountpaid, amttobepaid, otherinfo, bank, paymode, branchid, companyid, createdby, createddate, financialyear)
        RETURNING t.paymentid INTO paymentid;
    ELSIF upper(optype) = 'DELETE' THEN
        DELETE FROM tbl_mt_customer_payment t WHERE t.paymentid = paymentid;
    ELSE
        UPDATE tbl_mt_customer_payment t
           SET paymentno = paymentno, paymentdate = paymentdate, sourcecompanyid = sourcecompanyid, customername = customername, customerid = customerid,
               address = address, city = city, contactno = contactno, idcardtype = idcardtype, idcardno = idcardno, secretcode = secretcode,
               amountpaid = amountpaid, amttobepaid = amttobepaid, otherinfo = otherinfo, bank = bank, paymode = paymode, branchid = branchid,
               companyid = companyid, modifiedby = modifiedby, modifieddate = modifieddate, financialyear = financialyear
         WHERE t.paymentid = paymentid;
    END IF;
END;
$$;

-- MoneyTransfer.MoneyTransferSenderBookingSave
CREATE OR REPLACE FUNCTION moneytransfersenderbookingsave(
    transferno       bigint  DEFAULT NULL,
    transferdate     text    DEFAULT NULL,
    agentid          bigint  DEFAULT NULL,
    customerid       bigint  DEFAULT NULL,
    secretcode       text    DEFAULT NULL,
    bookedamt        numeric DEFAULT NULL,
    serviceamt       numeric DEFAULT NULL,
    totalamt         numeric DEFAULT NULL,
    bname            text    DEFAULT NULL,
    bcontactno       text    DEFAULT NULL,
    baddress         text    DEFAULT NULL,
    bcity            text    DEFAULT NULL,
    companyid        text    DEFAULT NULL,
    branchid         text    DEFAULT NULL,
    bcountryid       bigint  DEFAULT NULL,
    bidprooftype     text    DEFAULT NULL,
    bidproofno       text    DEFAULT NULL,
    baccbranch       text    DEFAULT NULL,
    baccno           text    DEFAULT NULL,
    createdby        text    DEFAULT NULL,
    createddate      text    DEFAULT NULL,
    modifiedby       text    DEFAULT NULL,
    modifieddate     text    DEFAULT NULL,
    financialyear    text    DEFAULT NULL,
    optype           text    DEFAULT NULL,
    INOUT transferid bigint  DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'New' THEN
        INSERT INTO tbl_mt_sender_booking AS t (transferno, transferdate, agentid, customerid, secretcode, bookedamt,
                    serviceamt, totalamt, bname, bcontactno, baddress, bcity, companyid, branchid, bcountryid,
                    bidprooftype, bidproofno, baccbranch, baccno, createdby, createddate, financialyear)
        VALUES (transferno, transferdate, agentid, customerid, secretcode, bookedamt, serviceamt, totalamt, bname, bcontactno, baddress, bcity, companyid, branchid, bcountryid, bidprooftype, bidproofno, baccbranch, baccno, createdby, createddate, financialyear)
        RETURNING t.transferid INTO transferid;
    ELSIF upper(optype) = 'DELETE' THEN
        DELETE FROM tbl_mt_sender_booking t WHERE t.transferid = transferid;
    ELSE
        UPDATE tbl_mt_sender_booking t
           SET transferno = transferno, transferdate = transferdate, agentid = agentid, customerid = customerid, secretcode = secretcode, bookedamt = bookedamt,
               serviceamt = serviceamt, totalamt = totalamt, bname = bname, bcontactno = bcontactno, baddress = baddress, bcity = bcity,
               companyid = companyid, branchid = branchid, bcountryid = bcountryid, bidprooftype = bidprooftype, bidproofno = bidproofno,
               baccbranch = baccbranch, baccno = baccno, modifiedby = modifiedby, modifieddate = modifieddate, financialyear = financialyear
         WHERE t.transferid = transferid;
    END IF;
END;
$$;

-- MoneyTransfer.MoneyTransferBankReceiptHeaderSave
CREATE OR REPLACE FUNCTION moneytransferbankreceipt_transaction_save(
    receiptno          text   DEFAULT NULL,
    receiptdate        text   DEFAULT NULL,
    companyid          text   DEFAULT NULL,
    branchid           text   DEFAULT NULL,
    ccompanyid         text   DEFAULT NULL,
    transactionrefno   text   DEFAULT NULL,
    transactionrefdate text   DEFAULT NULL,
    bankid             text   DEFAULT NULL,
    amountreceived     text   DEFAULT NULL,
    createdby          text   DEFAULT NULL,
    createddate        text   DEFAULT NULL,
    modifiedby         text   DEFAULT NULL,
    modifieddate       text   DEFAULT NULL,
    alreadyreceived    text   DEFAULT NULL,
    balance            text   DEFAULT NULL,
    optype             text   DEFAULT NULL,
    INOUT receiptid    bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'New' THEN
        INSERT INTO tbl_mt_bank_receipt AS t (receiptno, receiptdate, companyid, branchid, ccompanyid,
                    transactionrefno, transactionrefdate, bankid, amountreceived, createdby, createddate,
                    alreadyreceived, balance)
        VALUES (receiptno, receiptdate, companyid, branchid, ccompanyid, transactionrefno, transactionrefdate, bankid, amountreceived, createdby, createddate, alreadyreceived, balance)
        RETURNING t.receiptid INTO receiptid;
    ELSIF upper(optype) = 'DELETE' THEN
        DELETE FROM tbl_mt_bank_receipt t WHERE t.receiptid = receiptid;
    ELSE
        UPDATE tbl_mt_bank_receipt t
           SET receiptno = receiptno, receiptdate = receiptdate, companyid = companyid, branchid = branchid, ccompanyid = ccompanyid,
               transactionrefno = transactionrefno, transactionrefdate = transactionrefdate, bankid = bankid, amountreceived = amountreceived,
               modifiedby = modifiedby, modifieddate = modifieddate, alreadyreceived = alreadyreceived, balance = balance
         WHERE t.receiptid = receiptid;
    END IF;
END;
$$;

-- MoneyTransfer.MoneyTransferBankReceiptDetailSave
CREATE OR REPLACE FUNCTION moneytransferbankreceiptdetail_transaction_save(
    receiptids            bigint DEFAULT NULL,
    paymentid             bigint DEFAULT NULL,
    optype                text   DEFAULT NULL,
    INOUT receiptdetailid bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'New' THEN
        INSERT INTO tbl_mt_bank_receipt_dtl AS t (receiptids, paymentid)
        VALUES (receiptids, paymentid)
        RETURNING t.receiptdetailid INTO receiptdetailid;
    ELSIF upper(optype) = 'DELETE' THEN
        DELETE FROM tbl_mt_bank_receipt_dtl t WHERE t.receiptdetailid = receiptdetailid;
    ELSE
        UPDATE tbl_mt_bank_receipt_dtl t
           SET receiptids = receiptids, paymentid = paymentid
         WHERE t.receiptdetailid = receiptdetailid;
    END IF;
END;
$$;

-- MoneyTransfer.MoneyTransferCustomerPaymentReceivedUpdate
CREATE OR REPLACE FUNCTION moneytransfercustomerpaymentreceived_transaction_update(
    received  text   DEFAULT NULL,
    paymentid bigint DEFAULT NULL)
RETURNS void
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    UPDATE tbl_mt_customer_payment t SET received = received WHERE t.paymentid = paymentid;
END;
$$;

-- MoneyTransfer.MoneyTransferCustomerPaymentTotalReceivedUpdate
CREATE OR REPLACE FUNCTION moneytransfercustomerpaymenttotalreceived_transaction_update(
    totalreceived text   DEFAULT NULL,
    paymentid     bigint DEFAULT NULL)
RETURNS void
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    UPDATE tbl_mt_customer_payment t SET totalreceived = totalreceived WHERE t.paymentid = paymentid;
END;
$$;

-- MoneyTransfer.AgentMasterSave
CREATE OR REPLACE FUNCTION forexagentmaster_save(
    agentcode     text   DEFAULT NULL,
    agentname     text   DEFAULT NULL,
    address       text   DEFAULT NULL,
    city          text   DEFAULT NULL,
    state         text   DEFAULT NULL,
    contactno     text   DEFAULT NULL,
    pincode       text   DEFAULT NULL,
    active        bigint DEFAULT NULL,
    agenttype     text   DEFAULT NULL,
    createdby     text   DEFAULT NULL,
    createddate   text   DEFAULT NULL,
    modifiedby    text   DEFAULT NULL,
    modifieddate  text   DEFAULT NULL,
    financialyear text   DEFAULT NULL,
    optype        text   DEFAULT NULL,
    INOUT agentid bigint DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF optype = 'New' THEN
        INSERT INTO tbl_mt_agent AS t (agentcode, agentname, address, city, state, contactno, pincode, active,
                                       agenttype, createdby, createddate, modifiedby, modifieddate, financialyear)
        VALUES (agentcode, agentname, address, city, state, contactno, pincode, active, agenttype, createdby, createddate, modifiedby, modifieddate, financialyear)
        RETURNING t.agentid INTO agentid;
    ELSIF upper(optype) = 'DELETE' THEN
        DELETE FROM tbl_mt_agent t WHERE t.agentid = agentid;
    ELSE
        UPDATE tbl_mt_agent t
           SET agentcode = agentcode, agentname = agentname, address = address, city = city, state = state, contactno = contactno,
               pincode = pincode, active = active, agenttype = agenttype, modifiedby = modifiedby, modifieddate = modifieddate,
               financialyear = financialyear
         WHERE t.agentid = agentid;
    END IF;
END;
$$;
