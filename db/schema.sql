-- Tables of the segment master page UID02141A and the rows it needs to work.
-- Runs again without harm.
-- Logon is not part of this program: the live block DEMO (logon ADMIN) in ZZLIVE_BLOCK stands in
-- for a signed-in user; open the page with ?ZZLiveBlock=DEMO.

CREATE TABLE IF NOT EXISTS SEGMTBM (
    SEGM_CODE varchar(8) PRIMARY KEY,
    SEGM_NAME01 varchar(40),
    SEGN_CODE varchar(8),
    SEGN_NAME01 varchar(20),
    SEGN_NAME02 varchar(20),
    SEGN_NAME03 varchar(20),
    SEGN_NAME04 varchar(20),
    VERSION_BIT boolean NOT NULL DEFAULT false,
    ZADD_DATE timestamp,
    ZADD_USER varchar(20),
    ZCHG_DATE timestamp,
    ZCHG_USER varchar(20),
    ZSECURITY_CODE1 varchar(20),
    ZSECURITY_CODE2 varchar(20),
    ZSECURITY_CODE3 varchar(20),
    ZSECURITY_CODE4 varchar(20),
    ZSECURITY_CODE5 varchar(20),
    ZSECURITY_CODE6 varchar(20),
    ZSECURITY_RIGHT integer NOT NULL DEFAULT 0
);

-- Signed-in users: live block -> logon.
CREATE TABLE IF NOT EXISTS ZZLIVE_BLOCK (
    LIVE_BLOCK varchar(40) PRIMARY KEY,
    LOGON_ID varchar(20) NOT NULL,
    LOGON_LANG varchar(10) NOT NULL DEFAULT ''
);

-- A logon's rights on a page: ACCESS, ADDNEW, UPDATE, DELETE, SECURITY_CODE.
CREATE TABLE IF NOT EXISTS ZZDOCS_AUTH (
    UID_CODE varchar(20),
    LOGON_ID varchar(20),
    RIGHT_CODE varchar(20),
    PRIMARY KEY (UID_CODE, LOGON_ID, RIGHT_CODE)
);

-- A logon's security codes on a table: it reaches only the rows stamped with them.
CREATE TABLE IF NOT EXISTS ZZDATA_AUTH (
    LOGON_ID varchar(20),
    TABLE_NAME varchar(40),
    SECURITY_CODE1 varchar(20) NOT NULL DEFAULT '',
    SECURITY_CODE2 varchar(20) NOT NULL DEFAULT '',
    SECURITY_CODE3 varchar(20) NOT NULL DEFAULT '',
    SECURITY_CODE4 varchar(20) NOT NULL DEFAULT '',
    SECURITY_CODE5 varchar(20) NOT NULL DEFAULT '',
    SECURITY_CODE6 varchar(20) NOT NULL DEFAULT '',
    SECURITY_RIGHT integer NOT NULL DEFAULT 0,
    PRIMARY KEY (LOGON_ID, TABLE_NAME)
);

CREATE TABLE IF NOT EXISTS ZZDEFAULT (
    UID_CODE varchar(20),
    COLUMN_NAME varchar(40),
    DEFAULT_VALUE varchar(200) NOT NULL,
    PRIMARY KEY (UID_CODE, COLUMN_NAME)
);

-- Settings: ZZOrderByAsc and ZZLOOKUP_ANY_COLUMN (YES when missing).
CREATE TABLE IF NOT EXISTS ZZSETTING (
    SETTING_NAME varchar(40) PRIMARY KEY,
    SETTING_VALUE varchar(200) NOT NULL
);

CREATE TABLE IF NOT EXISTS ZZCAPTION (
    UID_CODE varchar(20),
    LABEL_ID varchar(40),
    CAPTION varchar(200) NOT NULL,
    PRIMARY KEY (UID_CODE, LABEL_ID)
);

CREATE TABLE IF NOT EXISTS ZZTAB (
    UID_CODE varchar(20),
    TAB_CODE varchar(20),
    CAPTION varchar(200) NOT NULL,
    SEQ integer NOT NULL DEFAULT 0,
    PRIMARY KEY (UID_CODE, TAB_CODE)
);

-- Buttons by set and class; DATA_STATUS_CODE lists the data statuses a button shows for.
CREATE TABLE IF NOT EXISTS ZZBTNS (
    BTNS_CODE varchar(20),
    BTN_CODE varchar(20),
    BTN_CLASS_CODE varchar(20) NOT NULL,
    SEQ integer NOT NULL DEFAULT 0,
    CAPTION varchar(200) NOT NULL,
    EVENT_ARGS varchar(40) NOT NULL,
    EVENT_STATUS varchar(20) NOT NULL,
    DATA_STATUS_CODE varchar(200) NOT NULL,
    PRIMARY KEY (BTNS_CODE, BTN_CODE)
);

-- Stored statements: select list (TABLE.COLUMN, ...), from, order by.
CREATE TABLE IF NOT EXISTS ZZSQL (
    USQL_CODE varchar(20) PRIMARY KEY,
    SELECT_LIST text NOT NULL,
    FROM_CLAUSE text NOT NULL,
    ORDER_BY text NOT NULL DEFAULT ''
);

CREATE TABLE IF NOT EXISTS ZZDEPEND (
    UID_CODE varchar(20),
    CONTROL_NAME varchar(40),
    DEPEND_NAME varchar(40)
);

-- Custom fields of a page; CDF_TP_CODE D date, L check box, N number, else text.
CREATE TABLE IF NOT EXISTS ZZCDF (
    UID_CODE varchar(20),
    CDF_CODE varchar(20),
    CDF_NAME01 varchar(40) NOT NULL DEFAULT '',
    CDF_TP_CODE varchar(1) NOT NULL DEFAULT '',
    CDF_LENGTH integer NOT NULL DEFAULT 0,
    DECIMAL_POINT integer NOT NULL DEFAULT 0,
    STATUS_CODE varchar(40) NOT NULL DEFAULT 'ADDNEW,UPDATE',
    COLUMN_NULLABLE boolean NOT NULL DEFAULT true,
    LABEL_ID varchar(40) NOT NULL DEFAULT '',
    ORDINAL integer NOT NULL DEFAULT 0
);

INSERT INTO ZZLIVE_BLOCK VALUES ('DEMO', 'ADMIN', 'en') ON CONFLICT DO NOTHING;

INSERT INTO ZZDOCS_AUTH VALUES
    ('UID02141A', 'ADMIN', 'ACCESS'),
    ('UID02141A', 'ADMIN', 'ADDNEW'),
    ('UID02141A', 'ADMIN', 'UPDATE'),
    ('UID02141A', 'ADMIN', 'DELETE'),
    ('UID02141A', 'ADMIN', 'SECURITY_CODE')
ON CONFLICT DO NOTHING;

INSERT INTO ZZCAPTION VALUES
    ('UID02141A', 'lbl_ZZLOOKUP_ANY_COLUMN', 'Any column'),
    ('UID02141A', 'lbl_SEGM_CODE', 'Segment code'),
    ('UID02141A', 'lbl_SEGM_NAME01', 'Segment name'),
    ('UID02141A', 'lbl_SEGN_CODE', 'Sub-code'),
    ('UID02141A', 'lbl_SEGN_NAME01', 'Sub-code name 1'),
    ('UID02141A', 'lbl_SEGN_NAME02', 'Sub-code name 2'),
    ('UID02141A', 'lbl_SEGN_NAME03', 'Sub-code name 3'),
    ('UID02141A', 'lbl_SEGN_NAME04', 'Sub-code name 4'),
    ('UID02141A', 'lbl_VERSION_BIT', 'Versioned'),
    ('UID02141A', 'lbl_USECURITY_CODE1', 'Security code 1'),
    ('UID02141A', 'lbl_USECURITY_CODE2', 'Security code 2'),
    ('UID02141A', 'lbl_USECURITY_CODE3', 'Security code 3'),
    ('UID02141A', 'lbl_USECURITY_CODE4', 'Security code 4'),
    ('UID02141A', 'lbl_USECURITY_CODE5', 'Security code 5'),
    ('UID02141A', 'lbl_USECURITY_CODE6', 'Security code 6'),
    ('UID02141A', 'lbl_USECURITY_RIGHT', 'Security right'),
    ('UID02141A', 'lbl_USTAGE_CODE', 'Stage'),
    ('UID02141A', 'lbl_UZADD_DATE', 'Added on'),
    ('UID02141A', 'lbl_UZADD_USER', 'Added by'),
    ('UID02141A', 'lbl_UZCHG_DATE', 'Changed on'),
    ('UID02141A', 'lbl_UZCHG_USER', 'Changed by'),
    ('UID02141A', 'lbl_UXDIR_CODE', 'Folder'),
    ('UID02141A', 'lbl_XUID_CODE', 'Page')
ON CONFLICT DO NOTHING;

INSERT INTO ZZTAB VALUES ('UID02141A', 'UID02141A', 'Segments', 1) ON CONFLICT DO NOTHING;

INSERT INTO ZZBTNS VALUES
    ('BASIC', 'ADD', 'TOOLBAR', 1, 'Add', 'DEFAULT', 'ADDNEW', 'Unproven,Verified'),
    ('BASIC', 'EDIT', 'TOOLBAR', 2, 'Edit', 'RETRIEVE:', 'UPDATE', 'Verified'),
    ('BASIC', 'SAVENEW', 'TOOLBAR', 3, 'Save new', 'ADDNEW', 'VIEW', 'Unproven'),
    ('BASIC', 'DELETE', 'TOOLBAR', 5, 'Delete', 'DELETE', 'VIEW', 'Verified'),
    ('BASIC', 'FIRST', 'TOOLBAR', 6, 'First', 'RETRIEVE:FIRST', 'VIEW', 'Unproven,Verified'),
    ('BASIC', 'PREV', 'TOOLBAR', 7, 'Prev', 'RETRIEVE:PREV', 'VIEW', 'Unproven,Verified'),
    ('BASIC', 'NEXT', 'TOOLBAR', 8, 'Next', 'RETRIEVE:NEXT', 'VIEW', 'Unproven,Verified'),
    ('BASIC', 'LAST', 'TOOLBAR', 9, 'Last', 'RETRIEVE:LAST', 'VIEW', 'Unproven,Verified'),
    ('BASIC', 'CANCEL', 'TOOLBAR', 10, 'Cancel', 'RETRIEVE:CANCEL', 'VIEW', 'Unproven,Verified')
ON CONFLICT DO NOTHING;

-- Save also stands on an unproven record, so that a refused edit can be put right and saved.
INSERT INTO ZZBTNS VALUES ('BASIC', 'SAVE', 'TOOLBAR', 4, 'Save', 'UPDATE', 'VIEW', 'Unproven,Verified')
ON CONFLICT (BTNS_CODE, BTN_CODE) DO UPDATE SET DATA_STATUS_CODE = EXCLUDED.DATA_STATUS_CODE;

INSERT INTO ZZSQL VALUES ('QID02141A',
    'SEGMTBM.SEGM_CODE, SEGMTBM.SEGM_NAME01, SEGMTBM.SEGN_CODE, SEGMTBM.SEGN_NAME01, SEGMTBM.SEGN_NAME02, SEGMTBM.SEGN_NAME03, SEGMTBM.SEGN_NAME04',
    'SEGMTBM', 'SEGMTBM.SEGM_CODE') ON CONFLICT DO NOTHING;
